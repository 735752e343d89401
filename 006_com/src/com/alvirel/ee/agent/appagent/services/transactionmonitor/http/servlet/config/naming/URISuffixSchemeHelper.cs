/*
 * Turns a text label into a URISuffixScheme through one static lookup table keyed by label. The
 * static constructor registers thirteen labels, each paired with a different scheme, and
 * getEnumValue performs a single lookup on the given text.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming 
{
	public class URISuffixSchemeHelper
	{
		/// <summary>
		/// Values are declared as nullable URISuffixScheme so the lookup result can be handed back
		/// without conversion.
		/// </summary>
		private static readonly ns<string, URISuffixScheme?> SUFFIX_SCHEME_MAP = new nv<string, URISuffixScheme?>();


		/// <summary>
		/// Runs once before the class is first used, so all thirteen entries are in place before
		/// any getEnumValue call.
		/// </summary>
		static URISuffixSchemeHelper()
		{
			SUFFIX_SCHEME_MAP.t(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(8, 1, 543356121), URISuffixScheme.URI_SEGMENT_NUMBER);
			SUFFIX_SCHEME_MAP.t(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(2, 7, 1655671920, 2), URISuffixScheme.PARAM_VALUE);
			SUFFIX_SCHEME_MAP.t(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(0, 847564356, typeof(AlviRel.Agent.Communication.IPC.proto.PrepareLogsForUploadResponse), '\u001C'), URISuffixScheme.HEADER_VALUE);
			SUFFIX_SCHEME_MAP.t(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737627289, 7, 3), URISuffixScheme.COOKIE_VALUE);
			SUFFIX_SCHEME_MAP.t(AlviRel.Coordinator.CoordinatorService.uf.d(7, 1880731411, null), URISuffixScheme.METHOD);
			SUFFIX_SCHEME_MAP.t(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(11, 1, 543356082), URISuffixScheme.REMOTE_USER);
			SUFFIX_SCHEME_MAP.t(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737607682, 0, 11), URISuffixScheme.LAST_N_SEGMENTS);
			SUFFIX_SCHEME_MAP.t(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608692, 4, 10), URISuffixScheme.FIRST_N_SEGMENTS);
			SUFFIX_SCHEME_MAP.t(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737627272, 7, 0), URISuffixScheme.REMOTE_HOST);
			SUFFIX_SCHEME_MAP.t(AlviRel.Coordinator.CoordinatorService.uf.d(6, 1880731505, null), URISuffixScheme.REMOTE_ADDR);
			SUFFIX_SCHEME_MAP.t(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 3, 8, 1277670929), URISuffixScheme.ATTRIBUTE);
			SUFFIX_SCHEME_MAP.t(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(5, 847564402, typeof(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CrossAppBreadCrumb.CallType), '\u0002'), URISuffixScheme.SESSION_KEY);
			SUFFIX_SCHEME_MAP.t(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(3, 3, 1859159255), URISuffixScheme.CUSTOM_EXPRESSION);
		}

		/// <summary>
		/// Unlike URISegmentSchemeHelper.getEnumValue there is no FULL fallback: whatever
		/// SUFFIX_SCHEME_MAP.e gives for the input is returned unchanged, so callers must cope with
		/// text matching none of the thirteen labels.
		/// </summary>
		public static URISuffixScheme? getEnumValue(string input)
		{
			return SUFFIX_SCHEME_MAP.e(input);
		}
	}

}
