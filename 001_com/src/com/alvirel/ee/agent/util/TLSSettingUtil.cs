/*
 * Exposes a TLS settings hook that changes nothing and ignores its logger.
 */
using AlviRel.Log;

namespace com.alvirel.ee.agent.util
{
	public sealed class TLSSettingUtil
	{
		public void setTLSSettings(AlviRel.Log.ILogger logger)
		{
		}
	}
}
