/*
 * Holds the string names and parameter lists that the servlet rules match against, as public
 * static readonly fields set once when the class is first used. Each string comes from a call into
 * one of several helper methods with fixed numeric and character arguments, so the text is built
 * at runtime rather than written here, and the field name is the only local hint to it. The array
 * fields are built from string fields declared earlier in the class. If a helper throws during
 * this setup, the runtime reports a TypeInitializationException on every later access to any field
 * of the class.
 */
using System;
using ErrorConfiguration = com.alvirel.ee.controller.api.dto.ErrorConfiguration;
using CustomExitPointDefinition = com.alvirel.ee.controller.api.dto.CustomExitPointDefinition;
using ServletConfigStrings = com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we;
using MetricSpiStrings = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi;
using MemoryMonitorStrings = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet
{
	public class ServletRuleConstants
	{
		/// <summary>
		/// The three numbers go to the helper as given, and the result depends on them.
		/// DO_GET_METHOD_NAME below differs only in its arguments, so a field copied with even one
		/// argument changed may produce different text.
		/// </summary>
		public static readonly string SERVICE_METHOD_NAME = ServletConfigStrings.o(737616381, 3, 1);

		public static readonly string DO_GET_METHOD_NAME = ServletConfigStrings.o(737616342, 3, 11);

		public static readonly string DO_POST_METHOD_NAME = ServletConfigStrings.o(737616341, 8, 7);

		public static readonly string DO_PUT_METHOD_NAME = ServletConfigStrings.o(737616322, 6, 12);

		public static readonly string DO_DELETE_METHOD_NAME = ServletConfigStrings.o(737616198, 1, 2);

		public static readonly string SERVLET_REQUEST_PARAM = ServletConfigStrings.o(737616109, 8, 6);

		public static readonly string SERVLET_RESPONSE_PARAM = ServletConfigStrings.o(737616066, 4, 7);

		/// <summary>
		/// C# runs static initializers in textual order, so this array picks up the two values
		/// above only because they are declared first; moved above them, it would hold two nulls.
		/// readonly fixes the array reference, not its elements, and every user shares this one
		/// instance, so no caller should write into it.
		/// </summary>
		public static readonly string[] SERVLET_REQUEST_PARAMS = new string[]
		{
			SERVLET_REQUEST_PARAM,
			SERVLET_RESPONSE_PARAM
		};

		/// <summary>
		/// These two values come from a different helper. Its first argument is null, followed by
		/// an int, a char and a small int, in that order.
		/// </summary>
		public static readonly string HTTP_SERVLET_REQUEST_PARAM = MetricSpiStrings.l(null, 1289250029, '\u00D7', 5);

		public static readonly string HTTP_SERVLET_RESPONSE_PARAM = MetricSpiStrings.l(null, 1289249812, '(', 4);

		/// <summary>
		/// The same textual-order rule applies here: the request value comes first and the response
		/// value second, matching the order of the two fields above.
		/// </summary>
		public static readonly string[] HTTP_SERVLET_REQUEST_PARAMS = new string[]
		{
			HTTP_SERVLET_REQUEST_PARAM,
			HTTP_SERVLET_RESPONSE_PARAM
		};

		/// <summary>
		/// From here, most entries call ErrorConfiguration.j with a small int, a large int, a Type
		/// and a char. The Type is part of the call's input like the others, so keep all four
		/// arguments together when moving or copying an entry.
		/// </summary>
		public static readonly string SERVLET_BASE_CLASS_NAME = ErrorConfiguration.j(3, 847562348, typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessagePropertyType), 'U');

		public static readonly string TOMCAT_JSP_ENGINE_SERVLET = ErrorConfiguration.j(5, 847562377, typeof(Ionic.jx), '\u008A');

		public static readonly string MULE_SERVLET = ErrorConfiguration.j(5, 847562450, typeof(com.alvirel.ee.util.StackFrameUtils), '\u00A4');

		public static readonly string HESSIAN_SERVLET = ErrorConfiguration.j(4, 847562464, typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageDestinationType), '\u008D');

		public static readonly string BURLAP_SERVLET = ErrorConfiguration.j(7, 847563060, typeof(com.alvirel.ee.controller.api.dto.transientoperations.TransientBTSnapshotConfig), '{');

		public static readonly string GRAILS_CONTROLLER = ErrorConfiguration.j(5, 847563101, typeof(com.alvirel.ee.agent.resolver.oy), '5');

		public static readonly string WEBLOGIC_JSP_BASE_SERVLET = ErrorConfiguration.j(3, 847563167, typeof(AlviRel.Coordinator.Instrumentors.WCFRoutingServiceInstrumentor), '\u0095');

		public static readonly string WEBSPHERE_JSP_BASE_SERVLET = ErrorConfiguration.j(8, 847563191, typeof(com.alvirel.ee.agent.appagent.services.jmxservice.spi.IJMXServiceConstants), '\u00D1');

		public static readonly string TOMCAT_JSP_BASE_SERVLET = ErrorConfiguration.j(6, 847563206, typeof(com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.WrappedServletRequestParamSafetyTester), 'L');

		public static readonly string GET_INPUTSTREAM_METHOD_NAME = ErrorConfiguration.j(6, 847562754, typeof(Ionic.Zlib.yi), 'D');

		public static readonly string HTTP_URL_CONNECTION_CLASS_NAME = ErrorConfiguration.j(4, 847562801, typeof(com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorMatcherHelper), '\u00E2');

		public static readonly string WRITE_REQUESTS_METHOD_NAME = ErrorConfiguration.j(2, 847562821, typeof(com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannelContext), '\u009C');

		public static readonly string APACHE_HTTP_METHOD_DIRECTOR_CLASS_NAME = ErrorConfiguration.j(2, 847562869, typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.HTTPExitCallConstants), '\r');

		public static readonly string EXECUTE_METHOD_NAME = ErrorConfiguration.j(7, 847562893, typeof(com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger.CustomLoggerInterceptorHelper), 'm');

		public static readonly string APACHE_HTTP4_REQUEST_DIRECTOR_INTERFACE_NAME = ErrorConfiguration.j(7, 847562941, typeof(com.alvirel.ee.agent.resolver.IResolver), '\u00F3');

		public static readonly string APACHE_HTTP4_REQUEST_DIRECTOR_EXECUTE_METHOD_NAME = ErrorConfiguration.j(5, 847562950, typeof(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.RequestDataStoreMetadata), '\u0012');

		public static readonly string COYOTE_RESPONSE_FACADE = ErrorConfiguration.j(8, 847562945, typeof(AlviRel.Agent.Communication.IPC.proto.InterceptorContextResponse), '\u0092');

		public static readonly string COYOTE_RESPONSE = ErrorConfiguration.j(3, 847563547, typeof(com.alvirel.ee.agent.systemagent.SystemAgentControllerTimeSkewHandler), 'k');

		public static readonly string JSF_BASE_SERVLET = ErrorConfiguration.j(5, 847563591, typeof(com.alvirel.ee.agent.commonservices.eventgeneration.EventGenerationService), '\u0096');

		/// <summary>
		/// This uses the same helper, int and final argument as HTTP_SERVLET_RESPONSE_PARAM but a
		/// different char, so the two are not guaranteed to hold the same text. Compare the values,
		/// not the names, before treating them as interchangeable.
		/// </summary>
		public static readonly string HTTP_SERVLET_RESPONSE_INTF = MetricSpiStrings.l(null, 1289249812, '\u00E2', 4);

		public static readonly string HTTP_SERVLET_RESPONSE_SEND_ERROR_METHOD = ErrorConfiguration.j(7, 847563668, typeof(com.alvirel.ee.agent.appagent.kernel.spi.exception.ServiceStartException), '\u00D8');

		public static readonly string HTTP_SERVLET_RESPONSE_RESET_METHOD = ErrorConfiguration.j(3, 847563676, typeof(com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.IEndUserDataContext), '\u00F8');

		public static readonly string HTTP_SERVLET_RESPONSE_SET_HEADER_METHOD = ErrorConfiguration.j(5, 847563650, typeof(com.alvirel.ee.util.stringop.of), '\u008F');

		public static readonly string HTTP_SERVLET_RESPONSE_SET_STATUS_METHOD = ErrorConfiguration.j(5, 847563702, typeof(AlviRel.Agent.Communication.IPC.proto.InstanceInfo), '^');

		public static readonly string JSON_OBJECT_CLASS = ErrorConfiguration.j(1, 847563710, typeof(com.alvirel.ee.service.analytics.workspace.vq), '\u0089');

		public static readonly string JSON_OBJECT_GET_METHODS = ErrorConfiguration.j(7, 847563734, typeof(com.alvirel.ee.service.analytics.common.TlsFloatingPointMatcher), ',');

		public static readonly string FILTER_INTERFACE = ErrorConfiguration.j(0, 847563718, typeof(AlviRel.Agent.Communication.IPC.proto.PrepareLogsForUploadResponse), '\u001C');

		/// <summary>
		/// SERVLET_REQUEST and SERVLET_RESPONSE use the same helper as SERVLET_REQUEST_PARAM and
		/// SERVLET_RESPONSE_PARAM with nearby arguments, so the pairs can't be assumed equal
		/// either.
		/// </summary>
		public static readonly string SERVLET_REQUEST = ServletConfigStrings.o(737616098, 7, 3);

		public static readonly string SERVLET_RESPONSE = ServletConfigStrings.o(737616065, 7, 2);

		public static readonly string FILTER_CHAIN_PARAM = ErrorConfiguration.j(6, 847563327, typeof(AlviRel.Coordinator.InstrumentationConfiguration.yo), '\u00B9');

		public static readonly string SPRING_FRAMEWORK_DISPATCHER = ErrorConfiguration.j(4, 847563345, typeof(com.alvirel.ee.util.version.oo), '\u00D1');

		public static readonly string DO_FILTER_METHOD = ErrorConfiguration.j(0, 847563369, typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.HotspotCallGraph), '\u00EA');

		public static readonly string DO_SERVICE = ErrorConfiguration.j(2, 847563414, typeof(com.alvirel.ee.util.csspecific.collections.no<>), 'V');

		public static readonly string DO_DISPATCH = ErrorConfiguration.j(0, 847563392, typeof(com.alvirel.ee.agent.appagent.kernel.spi.AgentPropertiesBase), '=');

		/// <summary>
		/// This three-element list holds request, response and chain, in that order.
		/// FILTER_CHAIN_PARAM must stay declared before this array, or the third slot is null when
		/// the array is built.
		/// </summary>
		public static readonly string[] SERVLET_FILTER_PARAMS = new string[]
		{
			SERVLET_REQUEST,
			SERVLET_RESPONSE,
			FILTER_CHAIN_PARAM
		};

		/// <summary>
		/// The last group of strings uses MemoryMonitorStrings.j, whose arguments are null, then
		/// two small ints, then the large int.
		/// </summary>
		public static readonly string TOMCAT_DEFAULT_SERVLET = MemoryMonitorStrings.j(null, 15, 2, 1277669808);

		public static readonly string WEBLOGIC_FILE_SERVLET = MemoryMonitorStrings.j(null, 7, 7, 1277669735);

		public static readonly string HTTP_SERVLET_RESPONSE_GETWRITER_METHOD = MemoryMonitorStrings.j(null, 7, 0, 1277669633);

		public static readonly string HTTP_SERVLET_RESPONSE_GETOUTPUTSTREAM_METHOD = MemoryMonitorStrings.j(null, 4, 4, 1277669649);

		public static readonly string HTTP_SERVLET_RESPONSE_SETCONTENTTYPE_METHOD = MemoryMonitorStrings.j(null, 8, 8, 1277669679);

		/// <summary>
		/// Holds two string Types in one shared array. As with the string arrays, any caller can
		/// overwrite the elements, and the change would be seen by every reader.
		/// </summary>
		public static readonly Type[] ADDHEADER_PARAM_TYPES = new Type[]
		{
			typeof(string),
			typeof(string)
		};

		/// <summary>
		/// Set last but referenced by no other field in this class, so its position has no effect
		/// on the arrays above.
		/// </summary>
		public static readonly string ADD_HEADER_METHOD = CustomExitPointDefinition.k(4L, 3, 543356711);
	}
}
