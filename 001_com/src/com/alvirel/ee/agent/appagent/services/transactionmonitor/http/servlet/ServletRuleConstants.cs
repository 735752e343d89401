/*
 * Holds the text names that servlet and HTTP instrumentation rules match against: Java method
 * names, fully qualified Java class and interface names, and parameter signature arrays built from
 * them.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet
{
	public class ServletRuleConstants
	{
		  public const string SERVICE_METHOD_NAME = "service";
		  public const string DO_GET_METHOD_NAME = "doGet";
		  public const string DO_POST_METHOD_NAME = "doPost";
		  public const string DO_PUT_METHOD_NAME = "doPut";
		  public const string DO_DELETE_METHOD_NAME = "doDelete";

		  /// <summary>
		  /// Each array lists parameter type names in call order, request before response; the
		  /// consts they use are compile-time values, so declaring them further down still works.
		  /// </summary>
		  public static readonly string[] SERVLET_REQUEST_PARAMS = new string[]{SERVLET_REQUEST_PARAM, SERVLET_RESPONSE_PARAM};
		  public static readonly string[] HTTP_SERVLET_REQUEST_PARAMS = new string[]{HTTP_SERVLET_REQUEST_PARAM, HTTP_SERVLET_RESPONSE_PARAM};

		  /// <summary>
		  /// SERVLET_REQUEST, SERVLET_RESPONSE, HTTP_SERVLET_RESPONSE_INTF and the literals in
		  /// SERVLET_FILTER_PARAMS repeat these values as separate constants, so changing one name
		  /// does not change its twins.
		  /// </summary>
		  public const string SERVLET_REQUEST_PARAM = "javax.servlet.ServletRequest";
		  public const string SERVLET_RESPONSE_PARAM = "javax.servlet.ServletResponse";
		  public const string HTTP_SERVLET_REQUEST_PARAM = "javax.servlet.http.HttpServletRequest";
		  public const string HTTP_SERVLET_RESPONSE_PARAM = "javax.servlet.http.HttpServletResponse";
		  public const string SERVLET_BASE_CLASS_NAME = "javax.servlet.http.HttpServlet";

		  public const string TOMCAT_JSP_ENGINE_SERVLET = "org.apache.jasper.servlet.JspServlet";
		  public const string MULE_SERVLET = "org.mule.transport.servlet.MuleReceiverServlet";
		  public const string HESSIAN_SERVLET = "com.caucho.hessian.server.HessianServlet";
		  public const string BURLAP_SERVLET = "com.caucho.burlap.server.BurlapServlet";
		  public const string GRAILS_CONTROLLER = "org.codehaus.groovy.grails.web.servlet.mvc.SimpleGrailsController";
		  public const string WEBLOGIC_JSP_BASE_SERVLET = "weblogic.servlet.jsp.JspBase";
		  public const string WEBSPHERE_JSP_BASE_SERVLET = "com.ibm.ws.jsp.runtime.HttpJspBase";
		  public const string TOMCAT_JSP_BASE_SERVLET = "org.apache.jasper.runtime.HttpJspBase";

		  /// <summary>
		  /// Unlike the other members these are .NET types: two System.String entries for a
		  /// signature taking two string arguments.
		  /// </summary>
		  public static readonly System.Type[] ADDHEADER_PARAM_TYPES = new System.Type[]{typeof(string), typeof(string)};


		  public const string GET_INPUTSTREAM_METHOD_NAME = "getInputStream";

		  /// <summary>
		  /// Each client class name is followed by the method name constant that goes with it.
		  /// </summary>
		  public const string HTTP_URL_CONNECTION_CLASS_NAME = "sun.net.www.protocol.http.HttpURLConnection";
		  public const string WRITE_REQUESTS_METHOD_NAME = "writeRequests";

		  public const string APACHE_HTTP_METHOD_DIRECTOR_CLASS_NAME = "org.apache.commons.httpclient.HttpMethodDirector";
		  public const string EXECUTE_METHOD_NAME = "executeMethod";

		  public const string APACHE_HTTP4_REQUEST_DIRECTOR_INTERFACE_NAME = "org.apache.http.client.RequestDirector";
		  public const string APACHE_HTTP4_REQUEST_DIRECTOR_EXECUTE_METHOD_NAME = "execute";

		  public const string COYOTE_RESPONSE_FACADE = "org.apache.catalina.connector.ResponseFacade";
		  public const string COYOTE_RESPONSE = "org.apache.catalina.connector.Response";

		  public const string JSF_BASE_SERVLET = "javax.faces.webapp.FacesServlet";
		  public const string HTTP_SERVLET_RESPONSE_INTF = "javax.servlet.http.HttpServletResponse";
		  public const string HTTP_SERVLET_RESPONSE_SEND_ERROR_METHOD = "sendError";
		  public const string HTTP_SERVLET_RESPONSE_RESET_METHOD = "reset";
		  public const string HTTP_SERVLET_RESPONSE_SET_HEADER_METHOD = "setHeader";
		  public const string HTTP_SERVLET_RESPONSE_SET_STATUS_METHOD = "setStatus";

		  public const string JSON_OBJECT_CLASS = "org.json.JSONObject";
		  /// <summary>
		  /// One string holding two method names separated by a comma and a space, not an array; a
		  /// reader must split and trim it.
		  /// </summary>
		  public const string JSON_OBJECT_GET_METHODS = "get, getString";

		  public const string FILTER_INTERFACE = "javax.servlet.Filter";
		  public const string SERVLET_REQUEST = "javax.servlet.ServletRequest";
		  public const string SERVLET_RESPONSE = "javax.servlet.ServletResponse";
		  /// <summary>
		  /// The filter signature adds the chain type as a third entry after request and response,
		  /// matching the parameter order of doFilter.
		  /// </summary>
		  public static readonly string[] SERVLET_FILTER_PARAMS = new string[]{"javax.servlet.ServletRequest", "javax.servlet.ServletResponse", "javax.servlet.FilterChain"};

		  public const string FILTER_CHAIN_PARAM = "javax.servlet.FilterChain";

		  public const string SPRING_FRAMEWORK_DISPATCHER = "org.springframework.web.servlet.DispatcherServlet";
		  public const string DO_FILTER_METHOD = "doFilter";
		  public const string DO_SERVICE = "doService";
		  public const string DO_DISPATCH = "doDispatch";
		  public const string TOMCAT_DEFAULT_SERVLET = "org.apache.catalina.servlets.DefaultServlet";
		  public const string WEBLOGIC_FILE_SERVLET = "weblogic.servlet.FileServlet";

		  /// <summary>
		  /// These response method names cover getting the body writer or stream and setting the
		  /// content type; ADD_HEADER_METHOD pairs with ADDHEADER_PARAM_TYPES above.
		  /// </summary>
		  public const string HTTP_SERVLET_RESPONSE_GETWRITER_METHOD = "getWriter";
		  public const string HTTP_SERVLET_RESPONSE_GETOUTPUTSTREAM_METHOD = "getOutputStream";
		  public const string HTTP_SERVLET_RESPONSE_SETCONTENTTYPE_METHOD = "setContentType";

		  public const string ADD_HEADER_METHOD = "addHeader";
	}
}
