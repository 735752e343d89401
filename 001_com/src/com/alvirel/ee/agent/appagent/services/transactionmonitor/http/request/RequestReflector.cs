/*
 * Reads request data from ASP.NET System.Web HttpRequest objects that arrive typed as object:
 * method, URI, URL, scheme, host, ports, addresses, headers, cookies, parameters, session values
 * and content length. Where no public member gives the data, it reads non-public fields through
 * getter delegates built by DynamicMethodUtils, and each such getter is null when its field can't
 * be found. Static getters are built lazily on first need, under SyncRoot with double-checked
 * "attempted" flags, so each set is tried once per process. Most public methods cast with
 * AsHttpRequest, catch exceptions, log them and return null, 0 or "" instead of throwing. The
 * session ID path runs from request to HttpContext to the session's container ID, then tries the
 * session cookie through the SessionIDManager.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Net;

using AlviRel.Agent.Conf;
using AlviRel.Agent.Interceptors;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Log;

#endregion

using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Common.Utilities.TypeUtils;

using IHttpRequest = AlviRel.Agent.Interceptors.AspDotNetCore.IHttpRequest;
using AlviRel.Common;

// ReSharper disable All

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request
{
	public class RequestReflector : AHttpRequestReflector, IHttpRequestReflector, IBasicRequestReflector
	{
		#region Unit Test support

		/// <summary>
		/// Public so a unit test can read the logger name. Log below receives this value during
		/// static initialization, so assigning the field afterwards does not rename Log.
		/// </summary>
		public static string UnitTestableLogName = "com.alvirel.tm.ws.http.RequestReflector";
		static readonly LazyLogger Log = new LazyLogger(UnitTestableLogName);
		/// <summary>
		/// These three getters read HttpRequest's non-public body stream fields.
		/// AddGettersToHttpRequest fills them, and GetStreamLength tries them in that order; each
		/// stays null when its field isn't found.
		/// </summary>
		static Func<HttpRequest, Stream> _mReadEntityBodyStreamGetter;
		static Func<HttpRequest, Stream> _mBufferlessInputStreamGetter;
		static Func<HttpRequest, Stream> _mInputStreamGetter;

		#endregion
    
		#region String matching RequestReflector
		#region Not unit testable, called from UnitTestable methods
		/// <summary>
		/// Base logger for socketPropsLogger; the rest of the class logs through Log.
		/// </summary>
		static readonly ILogger logger = new LazyLogger("com.alvirel.tm.network.RequestReflector");

		/// <summary>
		/// Hands out the single instance built in the static field initializer; the constructor is
		/// private, so no other instance exists.
		/// </summary>
		internal static RequestReflector getInstance()
        {
            return Instance;
        }


        private const string DEFAULT_ADDR = "";
        /// <summary>
        /// Returned by getPort when the object is not an HttpRequest or reading the port throws.
        /// </summary>
        private const int DEFAULT_PORT = 0;
        /// <summary>
        /// HTTP header name for HTTP protocol
        /// </summary>
        public const string HTTP_HEADER_REFERER = "Referer";

		/// <summary>
		/// Makes the first failure in getParamNames log at Warn and later ones at Debug, so a
		/// repeating failure doesn't flood the log at warning level.
		/// </summary>
		static bool _loggedGetParamNamesWarn;
		
		/// <summary>
		/// CallerMemberName fills memberName with the calling method's name, so the log says which
		/// reflector method got the bad object. A null object logs at Debug and a wrong type at
		/// Trace; both give null, which callers turn into their own default with ?. or ??.
		/// </summary>
		private static HttpRequest AsHttpRequest(object requestObject, [CallerMemberName] string memberName = "")
		{
			if (requestObject == null)
			{
				Log.Debug($"Request object is null in {memberName}");
				return null;
			}
			var result = requestObject as HttpRequest;
			if (result == null)
			{
				Log.Trace($"Request object is not of type HttpRequest in {memberName}, actual type = {requestObject.GetType().FullName}");
			}
			return result;
		}

		/// <summary>
		/// Rate-limited wrapper over logger with the arguments 5 and 5*60*1000. The socket property
		/// getters use it because they warn on every call that passes an unknown request type.
		/// </summary>
		static readonly ILogger socketPropsLogger = LogManager.CreateRateLimitLogger(logger, 5, 5 * 60 * 1000);
		/// <summary>
		/// Single lock shared by all the lazy getter setup methods; it only guards the first build
		/// of each set.
		/// </summary>
		static readonly object SyncRoot = new object();
		/// <summary>
		/// Static initializers run in text order, so Log (declared earlier) already exists when
		/// this constructor runs and logs the result of the _wr lookup.
		/// </summary>
		static readonly RequestReflector Instance = new RequestReflector();

		/// <summary>
		/// Private, so Instance is the only object; the _wr getter is built here once rather than
		/// lazily like the static getters.
		/// </summary>
		RequestReflector() : base()
		{
			AddWrGetterToHttpRequest();
		}

		private void AddWrGetterToHttpRequest()
		{
			// Reads HttpRequest's non-public _wr worker request. getURI uses it for the raw URL
			// and falls back to request.Url when the getter is null.
			_wrGetter = DynamicMethodUtils.CreateGetterDelegate<HttpWorkerRequest, HttpRequest>("_wr", BindingFlags.Instance | BindingFlags.NonPublic);
			if (_wrGetter != null)
				Log.Trace("Added getter to field HttpRequest._wr");
			else
				Log.Info("Could not get field HttpRequest._wr");
		}

		/// <summary>
		/// Set at the start of the locked setup, so the getters are never rebuilt, even if creating
		/// one throws.
		/// </summary>
		static bool _httpRequestGetterAddAttempted;
		/// <summary>
		/// Set only after all four HttpRequest getters were tried without throwing. getSessionID
		/// uses it to log a missing HttpContext only once setup has run, rather than while the
		/// getter simply isn't built yet.
		/// </summary>
		static bool _httpRequestGetterAddFinished;
		/// <summary>
		/// Reads HttpRequest's non-public _context; GetHttpContext depends on it for session ID,
		/// session objects and user principal.
		/// </summary>
		private static Func<HttpRequest, HttpContext> _mHttpContextGetter;
		/// <summary>
		/// Built on first use in getSessionID from the first HttpContext it sees, then reused for
		/// all later contexts.
		/// </summary>
		static DynamicMethodUtils.SafeGetterDelegate<bool, HttpContext> _mRequiresSessionStateGetter;

		/// <summary>
		/// Double-checked: the unlocked check keeps the common path lock-free, and the check inside
		/// the lock stops a thread that waited from building the getters a second time.
		/// </summary>
		static void AddGettersToHttpRequest()
		{
			if (!_httpRequestGetterAddAttempted)
				lock (SyncRoot)
					if (!_httpRequestGetterAddAttempted)
					{
						_httpRequestGetterAddAttempted = true;
						Log.Trace("Attempting to add getters to HttpRequest streams");
						// A missing field is reported at Info only on CLR major version 4 or
						// higher; on lower versions the getter is left null without a message.
						_mReadEntityBodyStreamGetter = DynamicMethodUtils.CreateGetterDelegate<Stream, HttpRequest>("_readEntityBodyStream", BindingFlags.Instance | BindingFlags.NonPublic);
						if (_mReadEntityBodyStreamGetter != null)
							Log.Trace("Added getter to field HttpRequest._readEntityBodyStream");
						else if (SystemInformation.ClrVersionMajor >= 4)
							Log.Info("Could not get field HttpRequest._readEntityBodyStream even though .NET 4 or above");

						_mBufferlessInputStreamGetter = DynamicMethodUtils.CreateGetterDelegate<Stream, HttpRequest>("_BufferlessInputStream", BindingFlags.Instance | BindingFlags.NonPublic);
						if (_mBufferlessInputStreamGetter != null)
							Log.Trace("Added getter to field HttpRequest._BufferlessInputStream");
						else if (SystemInformation.ClrVersionMajor >= 4)
							Log.Info("Could not get field HttpRequest._BufferlessInputStream even though .NET 4 or above");

						_mInputStreamGetter = DynamicMethodUtils.CreateGetterDelegate<Stream, HttpRequest>("_inputStream", BindingFlags.Instance | BindingFlags.NonPublic);
						if (_mInputStreamGetter != null)
							Log.Trace("Added getter to field HttpRequest._inputStream");
						else
							Log.Info("Could not get field HttpRequest._inputStream even though .NET 4 or above");

						// Without this getter GetHttpContext returns null, and every session and
						// principal lookup returns null with it.
						_mHttpContextGetter = DynamicMethodUtils.CreateGetterDelegate<HttpContext, HttpRequest>("_context", BindingFlags.Instance | BindingFlags.NonPublic);
						if (_mHttpContextGetter != null)
							Log.Trace("Added getter to field HttpRequest._context");
						else
							Log.Info("Could not get field HttpRequest._context.");
						_httpRequestGetterAddFinished = true;
					}
		}

		/// <summary>
		/// The fields below form the session ID chain: HttpSessionState to its container, container
		/// to ID and to SessionStateModule, module to ISessionIDManager, and SessionIDManager's
		/// static config.
		/// </summary>
		static bool _httpSessionStateGetterAddAttempted;
		static Func<HttpSessionState, IHttpSessionState> _mSessionStateContainerGetter;
		static Func<HttpSessionStateContainer, string> _mSessionIdFromContainerGetter;
		static bool _httpSessionStateContainerGetterAddAttempted;
		static Func<HttpSessionStateContainer, SessionStateModule> _mSessionStateModuleFromContainerGetter;

        // Used in SessionStateModule
		static Func<SessionStateModule, ISessionIDManager> _mSessionIdManagerFromSessionStateModuleGetter;
		/// <summary>
		/// Makes the warning about a non-SessionIDManager ID manager appear only once.
		/// </summary>
		static bool _loggedSessionIDCastWarn;
		static bool _sessionIdManagerGetterAddAttempted;
		static DynamicMethodUtils.StaticGetterDelegate<SessionStateSection> _mSessionConfigFromSessionIdManagerGetter;

		/// <summary>
		/// Shared by all session methods: the first session problem logs at Warn, later ones at
		/// Info.
		/// </summary>
		static bool _reportedSessionIssue;

		/// <summary>
		/// Returns early when _container can't be read, leaving the _id getter null. GetSessionId
		/// checks both getters for null before using either.
		/// </summary>
		static void AddGettersToHttpSessionState()
		{
			if (!_httpSessionStateGetterAddAttempted)
				lock (SyncRoot)
					if (!_httpSessionStateGetterAddAttempted)
					{
						_httpSessionStateGetterAddAttempted = true;
						Log.Trace("Attempting to add getters to HttpSessionState");
						_mSessionStateContainerGetter = DynamicMethodUtils.CreateGetterDelegate<IHttpSessionState, HttpSessionState>("_container", BindingFlags.Instance | BindingFlags.NonPublic);
						if (_mSessionStateContainerGetter == null)
						{
							Log.Trace("Could not get field HttpSessionState._container");
							return;
						}
						Log.Trace("Added getter to field HttpSessionState._container");
						_mSessionIdFromContainerGetter = DynamicMethodUtils.CreateGetterDelegate<string, HttpSessionStateContainer>("_id", BindingFlags.Instance | BindingFlags.NonPublic);
						Log.Trace(_mSessionIdFromContainerGetter == null ? "Could not get field HttpSessionStateContainer._id" : "Added getter to field HttpSessionStateContainer._id");
					}
		}

		/// <summary>
		/// As above, a missing _stateModule getter leaves the _idManager getter null, and
		/// GetSessionId then falls back to the container's ID.
		/// </summary>
		static void AddGettersToHttpSessionStateContainer()
		{
			if (!_httpSessionStateContainerGetterAddAttempted)
				lock (SyncRoot)
					if (!_httpSessionStateContainerGetterAddAttempted)
					{
						_httpSessionStateContainerGetterAddAttempted = true;
						Log.Trace("Attempting to add getters to HttpSessionStateContainer");
						_mSessionStateModuleFromContainerGetter = DynamicMethodUtils.CreateGetterDelegate<SessionStateModule, HttpSessionStateContainer>("_stateModule", BindingFlags.Instance | BindingFlags.NonPublic);
						if (_mSessionStateModuleFromContainerGetter == null)
						{
							Log.Trace("Could not get field HttpSessionStateContainer._stateModule");
							return;
						}
						Log.Trace("Added getter to field HttpSessionStateContainer._stateModule");
						_mSessionIdManagerFromSessionStateModuleGetter = DynamicMethodUtils.CreateGetterDelegate<ISessionIDManager, SessionStateModule>("_idManager", BindingFlags.Instance | BindingFlags.NonPublic);
						Log.Trace(_mSessionIdManagerFromSessionStateModuleGetter == null ? "Could not get field SessionStateModule._idManager" : "Added getter to field SessionStateModule._idManager");
					}
		}

		static void AddGettersToSessionIdManager()
		{
			if (!_sessionIdManagerGetterAddAttempted)
				lock (SyncRoot)
					if (!_sessionIdManagerGetterAddAttempted)
					{
						_sessionIdManagerGetterAddAttempted = true;
						Log.Trace("Attempting to add getters to SessionIdManager");
						// s_config is static, so the getter takes no instance;
						// GetSessionIdFromSessionStateModule calls it with no arguments to get the
						// SessionStateSection.
						_mSessionConfigFromSessionIdManagerGetter = DynamicMethodUtils.CreateStaticGetterDelegate<SessionStateSection, SessionIDManager>("s_config", BindingFlags.Static | BindingFlags.NonPublic);
						Log.Trace(_mSessionConfigFromSessionIdManagerGetter == null ? "Could not get static field SessionIdManager.s_config" : "Added getter to static field SessionIdManager.s_config");
					}
		}

		/// <summary>
		/// Public so tests can match these exact texts; getSessionID logs them unchanged.
		/// </summary>
		public static string UnitTestableMessageHttpContextHasNoSession = "Can't get session ID, as HttpContext has no session";
		public static string UnitTestableMessageProblemGettingSessionID = "Problem getting SessionID:";
		public static string UnitTestableMessageHttpContextHasNoSessionState = "HttpContext has no SessionState, returning null";

		/// <summary>
		/// Makes only the first exception in getScheme log at Warn; later ones go to Debug.
		/// </summary>
		static bool _getSchemeThrewException;
		private Func<HttpRequest, HttpWorkerRequest> _wrGetter;

		protected override ILogger GetLogger()
		{
			return Log;
		}

		public string getHTTPMethod(object requestObject)
		{
			try
			{
				var request = AsHttpRequest(requestObject);
				// Yields null for a null or non-HttpRequest object; exceptions are logged and also
				// give null.
				return request?.HttpMethod;
			}
			catch (Exception ex)
			{
				Log.Warn($"Problem getting HTTPMethod: {ex}");
			}
			return null;
		}

		public string getURI(object requestObject)
		{
			try
			{
				// Uses its own cast rather than AsHttpRequest, so a null object logs at Trace
				// instead of Debug.
				var request = requestObject as HttpRequest;
				if (request == null)
				{
					Log.Trace("getURI() called with non HttpRequest object");
					return null;
				}

				if (_wrGetter != null)
				{
					var httpWorkerRequest = _wrGetter(request);
					if (httpWorkerRequest != null)
					{
						var rawUrl = httpWorkerRequest.GetRawUrl();
						if (rawUrl != null)
						{
							var idx = rawUrl.IndexOf('?');
							if (idx >= 0)
							{
								rawUrl = rawUrl.Substring(0, idx);
							}

							var uri = new Uri(rawUrl, UriKind.RelativeOrAbsolute);
							return uri.IsAbsoluteUri ? uri.AbsolutePath : rawUrl;
						}
					}
				}

				// Reached when the _wr getter, the worker request or its raw URL is unavailable.
				return request.Url.AbsolutePath;
			}
			catch (Exception ex)
			{
				Log.Warn($"Problem getting URI:{ex}");
			}
			return null;
		}

		public string getURL(object requestObject)
		{
			try
			{
				var request = AsHttpRequest(requestObject);
				return request?.Url.AbsoluteUri;
			}
			catch (Exception ex)
			{
				Log.Warn($"Problem getting URL:{ex}");
			}
			return null;
		}

		/// <summary>
		/// A null or non-HttpRequest object gives null, but an exception gives "", so callers can
		/// see either value.
		/// </summary>
		public string getScheme(object requestObject)
		{
			try
			{
				var request = AsHttpRequest(requestObject);
				return request?.Url.Scheme;
			}
			catch (Exception ex)
			{
				if (_getSchemeThrewException)
				{
					Log.Debug(ex, "error reading scheme");
				}
				else
				{
					Log.Warn(ex, "error reading scheme:");
					_getSchemeThrewException = true;
				}
			}
			return "";
		}

		/// <summary>
		/// Steps, each returning null on failure: find the HttpContext, check that the handler
		/// requires session state, check that Session exists, then read the ID through
		/// GetSessionId. Session problems and exceptions log at Warn the first time and at Info
		/// afterwards, through the shared _reportedSessionIssue flag.
		/// </summary>
		public string getSessionID(object requestObject)
		{
			try
			{
				var context = GetHttpContext(Marker.Mark<IHttpRequest>(requestObject));
				if (context == null)
				{
					if (_httpRequestGetterAddFinished)
					{
						Log.Log(_reportedSessionIssue ? LogLevel.Info : LogLevel.Warn, "Can't get session ID, as no HttpContext");
						_reportedSessionIssue = true;
					}
					return null;
				}
				// Looks up RequiresSessionState among public and non-public, instance and static
				// members. Returning early when it is false keeps the method from touching Session
				// for handlers that don't use it.
				DynamicMethodUtils.InitOnceGetterDelegate(ref _mRequiresSessionStateGetter, context, "RequiresSessionState",
				                                          false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				if (!_mRequiresSessionStateGetter.Call(context))
				{
					Log.Debug(UnitTestableMessageHttpContextHasNoSessionState);
					return null;
				}

				if (context.Session == null)
				{
					Log.Log(_reportedSessionIssue ? LogLevel.Info : LogLevel.Warn, UnitTestableMessageHttpContextHasNoSession);
					_reportedSessionIssue = true;
					return null;
				}
				return GetSessionId(context);
			}
			catch (Exception ex)
			{
				Log.Log(_reportedSessionIssue ? LogLevel.Info : LogLevel.Warn, ex, UnitTestableMessageProblemGettingSessionID);
				_reportedSessionIssue = true;
			}
			return null;
		}
		
		/// <summary>
		/// Builds the HttpRequest getters on demand. Once setup has been attempted, a still-null
		/// _context getter gives null without a second attempt, since the setup flag is already
		/// set.
		/// </summary>
		static HttpContext GetHttpContext(Marker<IHttpRequest> request)
		{
			HttpRequest requestAsHttpRequest = AsHttpRequest(request.Value);
			if (requestAsHttpRequest == null)
				return null;

			if (_mHttpContextGetter == null)
			{
				AddGettersToHttpRequest();
				if (_mHttpContextGetter == null)
					return null;
			}

			return _mHttpContextGetter(requestAsHttpRequest);
		}

		/// <summary>
		/// The container's _id is the fallback answer. When the module, the ID manager and a
		/// SessionIDManager are all reachable, the ID decoded from the request cookie (or the
		/// cookieless value) wins, and a null from that path falls back to the container ID. A
		/// custom ISessionIDManager gets a one-time warning and the container ID.
		/// </summary>
		private string GetSessionId(HttpContext context)
		{
			var session = context.Session;
			AddGettersToHttpSessionState();
			if (_mSessionStateContainerGetter == null || _mSessionIdFromContainerGetter == null)
				return null;
			var container = _mSessionStateContainerGetter(session) as HttpSessionStateContainer;
			if (container == null)
				return null;
			var sessionIdFromContainer = _mSessionIdFromContainerGetter(container);
			AddGettersToHttpSessionStateContainer();
			if (_mSessionStateModuleFromContainerGetter == null || _mSessionIdManagerFromSessionStateModuleGetter == null)
				return sessionIdFromContainer;
			var sessionStateModule = _mSessionStateModuleFromContainerGetter(container);
			if (sessionStateModule == null)
				return sessionIdFromContainer;
			var sessionIdManager = _mSessionIdManagerFromSessionStateModuleGetter(sessionStateModule);
			if (sessionIdManager == null)
				return sessionIdFromContainer;
			if (sessionIdManager is SessionIDManager)
				return GetSessionIdFromSessionStateModule(sessionIdManager as SessionIDManager, context) ?? sessionIdFromContainer;
			if (!_loggedSessionIDCastWarn)
			{
				_loggedSessionIDCastWarn = true;
				Log.Warn($"sessionIdManager is {sessionIdManager.GetType()} instead of SessionIDManager as expected");
			}
			return sessionIdFromContainer;
		}

		/// <summary>
		/// Gives null until the context item "AspSessionIDManagerInitializeRequestCalled" is set,
		/// so request state is only read after that item exists. With cookieless session config and
		/// the "AspCookielessBoolSession" item true, it returns the "AspCookielessSession" item.
		/// Otherwise it decodes the value of the cookie named by the config's CookieName with the
		/// ID manager.
		/// </summary>
		private static string GetSessionIdFromSessionStateModule(SessionIDManager idManager, HttpContext context)
		{
			if (context.Items["AspSessionIDManagerInitializeRequestCalled"] == null) return null;
			AddGettersToSessionIdManager();
			if (_mSessionConfigFromSessionIdManagerGetter != null)
			{
				var sessionConfiggg = _mSessionConfigFromSessionIdManagerGetter();
				if (sessionConfiggg == null)
					return null;
				if ((sessionConfiggg.Cookieless != HttpCookieMode.UseCookies) && (bool)context.Items["AspCookielessBoolSession"])
					return (string)context.Items["AspCookielessSession"];
				var requestCookie = context.Request.Cookies[sessionConfiggg.CookieName];
				if (requestCookie != null && requestCookie.Value != null)
					return idManager.Decode(requestCookie.Value);
			}
			return null;
		}

		/// <summary>
		/// Gives null when no HttpContext can be reached, including when the _context getter is
		/// missing.
		/// </summary>
		protected override System.Security.Principal.IPrincipal GetUserPrincipalFromRequest(Marker<IHttpRequest> request)
		{
			var context = GetHttpContext(request);
			return context != null ? context.User : null;
		}

		public string getHost(object requestObject)
		{
			try
			{
				var request = AsHttpRequest(requestObject);
				return request?.UserHostName;
			}
			catch (Exception ex)
			{
				Log.Warn($"Problem getting Host:{ex}");
			}
			return null;
		}

		/// <summary>
		/// Both a null or non-HttpRequest object (through ??) and an exception give DEFAULT_PORT,
		/// 0.
		/// </summary>
		public int getPort(object requestObject)
		{
			try
			{
				var request = AsHttpRequest(requestObject);
				return request?.Url.Port ?? DEFAULT_PORT;
			}
			catch (Exception ex)
			{
				Log.Warn($"Problem getting port:{ex}");
			}
			return DEFAULT_PORT;
		}

		/// <summary>
		/// Unlike most methods here, this takes an HttpContext, not an HttpRequest. Each form field
		/// maps to Form.Get's value, which joins repeated values with commas. Any other type gives
		/// null.
		/// </summary>
		public ADMap<String, String> getPostBackData(object request)
		{
			var httpContext = request as HttpContext;
			if (httpContext == null)
			{
				return null;
			}
			try
			{
				var resultsMap = new ADHashMap<String, String>();
				Log.Trace($"Request.Form: {httpContext.Request.Form}");
				foreach (string field in httpContext.Request.Form)
				{
					resultsMap.put(field, httpContext.Request.Form.Get(field));
				}
				return resultsMap;
			}
			catch (Exception ex)
			{
				Log.Warn($"Problem getting postback data:{ex}");
				return null;
			}
		}

		public string[] getParameterValues(object requestObject, string name)
		{
			try
			{
				var request = AsHttpRequest(requestObject);
				// Params merges query string, form, cookies and server variables. GetValues gives
				// null when the name is absent.
				return request?.Params.GetValues(name);
			}
			catch (Exception ex)
			{
				Log.Warn($"Problem getting parameters:{ex}");
			}
			return null;
		}

		public String getRemoteUser(object requestObject)
		{
			try
			{
				var request = AsHttpRequest(requestObject);
				return request?.ServerVariables["REMOTE_USER"];
			}
			catch (Exception ex)
			{
				Log.Warn($"Problem getting remote user:{ex}");
			}
			return null;
		}

		/// <summary>
		/// Get the IP address for the machine on which this HTTP request was received.
		/// </summary>
        /// <param name="request">request should be HttpRequest type.</param>
        public override string getLocalAddr(object request)
		{
			var httpRequest = request as HttpRequest;
			if (httpRequest == null)
			{
				socketPropsLogger.Warn($"Unknown request type \"{request.GetType()}\" when getting local host");
				return "";
			}
			var result = httpRequest.ServerVariables["LOCAL_ADDR"];
			if (result == IPAddress.IPv6Loopback.ToString())
				result = IPAddress.Loopback.ToString();
			return result;
		}

		/// <summary>
		/// Get the local port for the server
		/// </summary>
		public override int getLocalPort(object request)
		{
			var httpRequest = request as HttpRequest;
			if (httpRequest == null)
			{
				socketPropsLogger.Warn($"Unknown request type \"{request.GetType()}\" when getting local port");
				return 0;
			}
			var result = 0;
			try
			{
				// A missing SERVER_PORT (null) or a non-numeric value makes Int32.Parse throw. The
				// catch logs through the rate-limited logger and the method returns 0.
				result = Int32.Parse(httpRequest.ServerVariables["SERVER_PORT"]);
			}
			catch (Exception e)
			{
				socketPropsLogger.Warn($"Exception when getting local port: {e.GetType()}: {e.Message}");
			}
			return result;
		}

		/// <summary>
		/// Get the client port for the server
		/// </summary>
		public override int getRemotePort(object request)
		{
			var httpRequest = request as HttpRequest;
			if (httpRequest == null)
			{
				socketPropsLogger.Warn($"Unknown request type \"{request.GetType()}\" when getting remote port");
				return 0;
			}
			var result = 0;
			try
			{
				// Same parse and fallback as getLocalPort, using REMOTE_PORT.
				result = Int32.Parse(httpRequest.ServerVariables["REMOTE_PORT"]);
			}
			catch (Exception e)
			{
				socketPropsLogger.Warn($"Exception when getting remote port: {e.GetType()}: {e.Message}");
			}
			return result;
		}

        /// <summary>
        /// Get the client address; HttpListener-based requests are not supported
        /// </summary>
		public string getRemoteAddr(object requestObject)
		{
		    // Checked before the HttpRequest cast, so an HttpListenerRequest gets its own message
		    // rather than the unknown-type warning.
		    if (requestObject is HttpListenerRequest)
		    {
                socketPropsLogger.Warn("Getting remote host of HttpListenerRequest object is currently not supported");
		        return "";
		    }

			var request = requestObject as HttpRequest;
			if (request == null)
			{
				socketPropsLogger.Warn($"Unknown request type \"{requestObject.GetType()}\" when getting remote host");
				return "";
			}

			var result = request.UserHostAddress;
			if (result == IPAddress.IPv6Loopback.ToString())
				result = IPAddress.Loopback.ToString();
			return result;
		}


		public string getPathInfo(object requestObject)
		{
			// Unlike its neighbours, this has no try/catch, so exceptions from PathInfo reach the
			// caller.
			var request = AsHttpRequest(requestObject);
			return request?.PathInfo;
		}

		public string getQueryString(object requestObject)
		{
			try
			{
				var request = AsHttpRequest(requestObject);
				// Reads the QUERY_STRING server variable, not the parsed QueryString collection
				// that GetQueryString returns.
				return request?.ServerVariables["QUERY_STRING"];
			}
			catch (Exception ex)
			{
				Log.Warn($"Problem getting Query String:{ex}");
			}
			return null;
		}

		/// <summary>
		/// Never returns null: a null request or an outer exception gives an empty list. Each
		/// cookie is read in its own try, so one cookie that fails request validation is logged at
		/// Info and skipped while the rest are still collected.
		/// </summary>
		public IList<RequestCookie> getCookies(object requestObject)
		{
			try
			{
				var request = AsHttpRequest(requestObject);
				if (request != null)
				{
					var requestCookies = new List<RequestCookie>();
					var cookies = request.Cookies;
					for (int i = 0; i < cookies.Count; i++)
					{
						try
						{
							requestCookies.Add(new RequestCookie(cookies[i].Name, cookies[i].Value, cookies[i].Path));
						}
						catch (HttpRequestValidationException hex)
						{
							Log.Info(hex, "Found an invalid cookie");
						}
					}
					return requestCookies;
				}
			}
			catch (Exception ex)
			{
				Log.Warn(ex, "Problem getting Cookies");
			}
			return new List<RequestCookie>();
		}

		/// <summary>
		/// Returns the headers as a NameValueCollection typed as IEnumerable; getHeader, getHeaders
		/// and getHeaderNames cast it back and return null when the cast fails.
		/// </summary>
		protected override IEnumerable GetHeadersObject(Marker<IHttpRequest> request)
		{
			return AsHttpRequest(request.Value)?.Headers;
		}

		public string getAttribute(object requestObject, string attrKey)
		{
			// Request attributes are not read here and the result is always null; setAttribute
			// writes to HttpContext.Current.Items instead.
			return null;
		}

		public string getSessionObject(object requestObject, string sessionKey)
		{
			try
			{
				var context = GetHttpContext(Marker.Mark<IHttpRequest>(requestObject));
				var session = context?.Session;
				if (session != null)
				{
					// Any session value is turned into text with ToString;
					// getSessionObjectIfString below returns only values that already are strings.
					var sessionObject = session[sessionKey];
					if (sessionObject != null)
						return sessionObject.ToString();
				}
			}
			catch (Exception ex)
			{
				Log.Log(_reportedSessionIssue ? LogLevel.Info : LogLevel.Warn, ex, "Problem getting Session Object");
				_reportedSessionIssue = true;
			}
			return null;
		}

		public string getSessionObjectIfString(object requestObject, string sessionKey)
		{
			try
			{
				var context = GetHttpContext(Marker.Mark<IHttpRequest>(requestObject));
				var session = context?.Session;
				if (session != null)
				{
					var sessionObject = session[sessionKey];
					return sessionObject as string;
				}
			}
			catch (Exception ex)
			{
				Log.Log(_reportedSessionIssue ? LogLevel.Info : LogLevel.Warn, ex, "Problem getting Session Object");
				_reportedSessionIssue = true;
			}
			return null;
		}

		public IEnumerator<String> getAllSessionKeysAsEnum(object requestObject)
		{
			try
			{
				var context = GetHttpContext(Marker.Mark<IHttpRequest>(requestObject));
				var session = context?.Session;
				if (session != null)
				{
					// Keys are copied into a list, so the returned enumerator doesn't depend on
					// the session's key collection. With no session, or when GetHttpContext gives
					// null, the result is null.
					List<String> holder = new List<string>();

					foreach (String o  in session.Keys)
                 	{
                 	    holder.Add(o);
                 	}
						return holder.GetEnumerator() ;
				}
			}
			catch (Exception ex)
			{
				Log.Log(_reportedSessionIssue ? LogLevel.Info : LogLevel.Warn, ex, "Problem getting Session Object");
				_reportedSessionIssue = true;
			}
			return null;
		}


		/// <summary>
		/// Null or empty keys from Params are skipped. A null or non-HttpRequest object gives null,
		/// and so does an exception, which logs at Warn the first time and at Debug afterwards.
		/// </summary>
		public ADHashSet<String> getParamNames(object requestObject)
		{
			try
			{
				var request = AsHttpRequest(requestObject);
				if (request != null)
				{
					var result = new ADHashSet<String>();
					foreach (var key in request.Params.AllKeys)
					{
						if (string.IsNullOrEmpty(key))
							continue;
						result.add(key);
					}
					return result;
				}
			}
			catch (Exception ex)
			{
				if (_loggedGetParamNamesWarn)
					Log.Debug(ex, "Problem getting Param Names");
				else
				{
					Log.Warn(ex, "Problem getting Param Names");
					_loggedGetParamNamesWarn = true;
				}
			}
			return null;
		}

		public ADMap<String, String[]> getParamMap(object request)
		{
			try
			{
				var httpRequest = AsHttpRequest(request);
				if (httpRequest != null)
				{
					var result = new ADHashMap<String, String[]>();
					foreach (var key in httpRequest.Params.AllKeys)
					{
						if (string.IsNullOrEmpty(key))
							continue;
						// Stores every value for the key, unlike getPostBackData, which stores one
						// comma-joined string per field.
						result.put(key, httpRequest.Params.GetValues(key));
					}
					return result;
				}
			}
			catch (Exception ex)
			{
				Log.Warn($"Problem getting Param Map:{ex}");
			}
			return null;
		}

		/// <summary>
		/// Prefers the length of the body stream, used whenever it is 0 or more, and falls back to
		/// the ContentLength property. Example: no seekable stream gives -1, then a ContentLength
		/// of 512 returns 512. A ContentLength of 0 or -1 (after an exception) gives 0.
		/// </summary>
		public int getContentLength(object requestObject)
		{
			if (!(requestObject is HttpRequest))
			{
				Log.Trace("getContentLength() called on a non HttpRequest object");
				return 0;
			}

			var request = Marker.Mark<IHttpRequest>(requestObject);
			var streamLength = GetStreamLength(request);
			if (streamLength >= 0)
				return (int)streamLength;
			var contentLength = GetContentLength(request);
			if (contentLength <= 0)
				return 0;
// ReSharper disable RedundantCast
			return (int)contentLength;
// ReSharper restore RedundantCast
		}

		#endregion

		#region RequestReflector .NET - specific members

		#region Methods with non-identical implementations

		/// <summary>
		/// Gives "" rather than null for anything that is not an HttpCookie; getCookieValue does
		/// the same.
		/// </summary>
		public string getCookiePath(object cookieObject)
		{
			var cookie = cookieObject as HttpCookie;
			if (cookie == null)
			{
				return "";
			}
			return cookie.Path;
		}

		public string getCookieValue(object cookieObject)
		{
			var cookie = cookieObject as HttpCookie;
			if (cookie == null)
			{
				return "";
			}
			return cookie.Value;
		}

		/// <summary>
		/// Gives false for anything that is not an HttpCookie.
		/// </summary>
		internal static Boolean getCookieSecure(object cookieObject)
		{
			var cookie = cookieObject as HttpCookie;
			if (cookie == null)
			{
				return false;
			}
			return cookie.Secure;
		}

		/// <summary>
		/// Returns an enumerator over every value of the named header. It gives null when the
		/// headers can't be read, and an exception is logged at Warn with null returned.
		/// </summary>
		public override IEnumerator<string> getHeaders(object requestObject, string headerName)
		{
			try
			{
				var headers = GetHeadersObject(Marker.Mark<IHttpRequest>(requestObject)) as NameValueCollection;
				if (headers != null)
					return ((IEnumerable<string>)headers.GetValues(headerName)).GetEnumerator();
			}
			catch (Exception ex)
			{
				GetLogger().Warn(ex, "Error reading servlet header");
			}
			return null;
		}


		public override string getHeader(object requestObject, string headerName)
		{
			try
			{
				var headers = GetHeadersObject(Marker.Mark<IHttpRequest>(requestObject)) as NameValueCollection;
				// NameValueCollection.Get joins repeated header values with commas, and gives null
				// for an absent header.
				var result = headers?.Get(headerName);
				return result;
			}
			catch (Exception ex)
			{
				GetLogger().Warn("Problem getting header:" + headerName + ":Exception:" + ex);
			}
			return null;
		}

		public override IList<string> getHeaderNames(Object requestObject)
		{
			try
			{
				var headers = GetHeadersObject(Marker.Mark<IHttpRequest>(requestObject)) as NameValueCollection;
				if (headers != null)
				{
					var result = new List<string>();
					foreach (var key in headers.AllKeys)
					{
						// Null or empty keys are left out of the result.
						if (String.IsNullOrEmpty(key)) continue;
						result.Add(key);
					}
					return result;
				}
			}
			catch (Exception ex)
			{
				GetLogger().Warn("Problem getting header names:" + ex);
			}
			return null;
		}

		public void setAttribute(object requestObject, String name, Object value)
		{
			// Ignores requestObject and writes to the Items of HttpContext.Current, keyed by name.
			HttpContext.Current.Items[name] = value;
		}

		#endregion

		
        /// <summary>
        /// Gives 0 for a null or non-HttpRequest object and -1 when reading ContentLength throws;
        /// getContentLength turns both into 0.
        /// </summary>
        public override Int64 GetContentLength(Marker<IHttpRequest> request)
        {
			try
			{
				return AsHttpRequest(request.Value)?.ContentLength ?? 0L;
            }
            catch(Exception e)
            {
                Log.Trace(e, "Exception when getting ContentLength");
                return -1L;
            }
        }

	    /// <summary>
	    /// Reads the length of the body stream instead of its content, so the body is not consumed.
	    /// The three stream fields are tried in order: _readEntityBodyStream,
	    /// _BufferlessInputStream, then _inputStream. -1 means no stream or a non-seekable one,
	    /// telling getContentLength to use ContentLength; a non-HttpRequest object gives 0.
	    /// </summary>
	    public override Int64 GetStreamLength(Marker<IHttpRequest> request)
		{
			// The stream getters are built lazily, so they must be set up before the fields below
			// are read. After the first call this is only an unlocked flag check.
			AddGettersToHttpRequest();
			var httpRequest = request.Value as HttpRequest;
			if (httpRequest == null)
			{
				Log.Trace("GetStreamLength() called on a non HttpRequest object");
				return 0L;
			}

			var stream = _mReadEntityBodyStreamGetter != null ? _mReadEntityBodyStreamGetter(httpRequest) : null;
			if (stream == null && _mBufferlessInputStreamGetter != null)
				stream = _mBufferlessInputStreamGetter(httpRequest);
			if (stream == null && _mInputStreamGetter != null)
				stream = _mInputStreamGetter(httpRequest);
			if (stream == null)
				return -1;
			if (!stream.CanSeek)
				return -1L;
			Log.Trace($"GetStreamLength: Stream.Length = {stream.Length} TotalBytes = {httpRequest.TotalBytes} ContentLength = {httpRequest.ContentLength}");
			return stream.Length;
		}

	    /// <summary>
	    /// The only wrapper in this group that catches: an exception is logged at Debug and gives
	    /// null.
	    /// </summary>
	    public override string GetPhysicalApplicationPath(Marker<IHttpRequest> request)
	    {
			try
			{
				var httpRequest = AsHttpRequest(request.Value);
				return httpRequest?.PhysicalApplicationPath;
			}
			catch (Exception ex)
			{
				Log.Debug(ex, "GetPhysicalApplicationPath throw exception");
				return null;
			}
		}

	    /// <summary>
	    /// The wrappers below give null, or false for the Boolean ones, when the object is not an
	    /// HttpRequest. Exceptions from the underlying property reach the caller.
	    /// </summary>
	    public override string GetPhysicalPath(Marker<IHttpRequest> request)
	    {
			var httpRequest = AsHttpRequest(request.Value);
		    return httpRequest?.PhysicalPath;
	    }

	    public override string GetRawUrl(Marker<IHttpRequest> request)
	    {
			var httpRequest = AsHttpRequest(request.Value);
		    return httpRequest?.RawUrl;
	    }

	    public override String GetFilePath(Marker<IHttpRequest> request)
	    {
			var requestAsHttpRequest = AsHttpRequest(request.Value);
		    return requestAsHttpRequest?.FilePath;
	    }

	    public override Boolean GetIsAuthenticated(Marker<IHttpRequest> request)
	    {
			var requestAsHttpRequest = AsHttpRequest(request.Value);
		    return requestAsHttpRequest?.IsAuthenticated ?? false;
	    }

	    public override Boolean GetIsLocal(Marker<IHttpRequest> request)
	    {
			var requestAsHttpRequest = AsHttpRequest(request.Value);
		    return requestAsHttpRequest?.IsLocal ?? false;
	    }

	    public override Boolean GetIsSecureConnection(Marker<IHttpRequest> request)
	    {
			var requestAsHttpRequest = AsHttpRequest(request.Value);
		    return requestAsHttpRequest?.IsSecureConnection ?? false;
	    }

	    public override String GetPath(Marker<IHttpRequest> request)
	    {
			var requestAsHttpRequest = AsHttpRequest(request.Value);
		    return requestAsHttpRequest?.Path;
	    }

	    /// <summary>
	    /// Returns the parsed query collection, unlike getQueryString, which returns the raw server
	    /// variable text.
	    /// </summary>
	    public NameValueCollection GetQueryString(Marker<IHttpRequest> request)
	    {
			var requestAsHttpRequest = AsHttpRequest(request.Value);
		    return requestAsHttpRequest?.QueryString;
	    }

	    public override String GetContentType(Marker<IHttpRequest> request)
	    {
			var requestAsHttpRequest = AsHttpRequest(request.Value);
		    return requestAsHttpRequest?.ContentType;
	    }

	    public override String GetUrlReferrer(Marker<IHttpRequest> request)
	    {
			var requestAsHttpRequest = AsHttpRequest(request.Value);
		    // UrlReferrer is null when the request has no usable Referer header, so the result is
		    // null then.
		    return requestAsHttpRequest?.UrlReferrer?.ToString();
	    }

	    public override String GetUserHostAddress(Marker<IHttpRequest> request)
	    {
			var requestAsHttpRequest = AsHttpRequest(request.Value);
		    return requestAsHttpRequest?.UserHostAddress;
	    }

	    /// <summary>
	    /// Returns the languages from the Accept-Language header, or null when the object is not an
	    /// HttpRequest.
	    /// </summary>
	    public override String[] GetUserLanguages(Marker<IHttpRequest> request)
	    {
			var requestAsHttpRequest = AsHttpRequest(request.Value);
		    return requestAsHttpRequest?.UserLanguages;
	    }
		
		#endregion
	    #endregion
    }
}
