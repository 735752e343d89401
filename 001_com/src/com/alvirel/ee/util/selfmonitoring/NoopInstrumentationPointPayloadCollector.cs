/*
 * Payload collector whose collect and remove calls both do nothing, so the manager can call it
 * unconditionally.
 */
namespace com.alvirel.ee.util.selfmonitoring
{
	public class NoopInstrumentationPointPayloadCollector : IInstrumentationPointPayloadCollector
	{
		public virtual void collectPayload(string className, string methodName, object payload)
		{
		}

		public virtual void removePayload(object payload)
		{
		}
	}
}
