/*
 * All three methods, configure, init and start, have empty bodies, so calling them in any order
 * changes no state and has no effect.
 */
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.lastditch.cleanup
{
	public class CleanupRuleApplier
	{
		[global::AlviRel.Common.Translation.JavaNotImplemented]
		public void configure(IServiceConfig serviceConfig)
		{
		}

		[global::AlviRel.Common.Translation.JavaNotImplemented]
		public void init()
		{
		}

		[global::AlviRel.Common.Translation.JavaNotImplemented]
		public void start(IBCIEngineService bciEngine)
		{
		}
	}
}
