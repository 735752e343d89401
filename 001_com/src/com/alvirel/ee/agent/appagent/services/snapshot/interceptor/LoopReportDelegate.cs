/*
 * Offers one hook that takes a BCI engine service and a property map for loop reporting; its body
 * adds no interceptors and reads neither argument.
 */
using AlviRel.Common.Translation;
using com.alvirel.ee.agent.appagent.services.snapshot.interceptor;

namespace com.alvirel.ee.agent.appagent.services.snapshot.interceptor
{
	using IBCIEngineService = com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService;
	using com.alvirel.ee.util.csspecific.collections;

	public class LoopReportDelegate
	{
		[JavaNotImplemented]
		public void addLoopReportingInterceptors(IBCIEngineService bciEngine, ADMap<string, string> properties)
		{

		}
	}
}
