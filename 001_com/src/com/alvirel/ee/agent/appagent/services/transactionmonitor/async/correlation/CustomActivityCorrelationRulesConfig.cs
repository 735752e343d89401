/*
 * Builds its parent with newAsyncMetricsEnabled false and replaces only the one-argument
 * matchClass.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.bciengine.spi.filters;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation
{
	public class CustomActivityCorrelationRulesConfig : CustomActivityRulesConfig
	{
		public CustomActivityCorrelationRulesConfig(IList<StringMatch> includes,
			IList<StringMatch> excludes) : base(false, includes, excludes)
		{
		}

		public override bool matchClass(BasicClassInfo basicClassInfo)
		{
			// This omits the parent's empty-exclude check, so with no exclude patterns every class
			// matches. The filter's own matchClass still goes through the parent's two-argument
			// method.
			return !matches(customActivityRulesClassFilter.getExcludes(), basicClassInfo) && !matches(customActivityRulesClassFilter.getAcnpExcludes(), basicClassInfo) || (matches(customActivityRulesClassFilter.getIncludes(), basicClassInfo) || matches(customActivityRulesClassFilter.getAcnpIncludes(), basicClassInfo));
		}
	}
}
