/*
 * Wraps an intercepted HTTP request as a pooled match-point payload. init binds the raw request,
 * the invoked object and the reflectors. Each getter reads its property through the request
 * reflector once and caches it in a field, and reset clears those caches so the object can be
 * reused. For a POST whose parameters the application has not yet parsed, parameter names, values
 * and maps come from the query string instead, split by splitQueryString and decoded by
 * editQueryStringValue into a lazily built map. The expected order is init, then the getters, then
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

using AlviRel.Log;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;

using AlviRel.Utils;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request {
    public class ServletRequest : AMatchPointPayload, ISocketEventRequest {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ServletRequest");
        /// <summary>
        /// Shared empty set used as a sentinel: getHttpParamNames treats it like null and
        /// recomputes, so a POST whose query string yielded no names is asked again later.
        /// </summary>
        private static readonly ADHashSet<string> EMPTY_STRING_SET = CollectionHelper.emptySerializableSet<string>();
        // See this array's consumer in editQueryStringValue.
        public static string[][] URL_REPLACE_STRINGS = {
            new String[] {"%20", " "},
            new String[] {"%25", "%"},
            new String[] {"%22", "\""},
            new String[] {"%5C", "\\"},
            new String[] {"%3A", ":"},
            new String[] {"%2F", "/"},
            new String[] {"%3C", "<"}, // lt
            new String[] {"%3E", ">"}, // gt
            new String[] {"%23", "#"},
            new String[] {"%7B", "{"},
            new String[] {"%7D", "}"},
            new String[] {"%7C", "|"},
            new String[] {"%5E", "^"},
            new String[] {"%7E", "~"},
            new String[] {"%5B", "["},
            new String[] {"%5D", "]"},
            new String[] {"%60", "`"},
            new String[] {"%3B", ";"},
            new String[] {"%3F", "?"},
            new String[] {"%40", "@"},
            new String[] {"%3D", "="},
            new String[] {"%26", "&"},
            new String[] {"%24", "$"},
            new String[] {"%2B", "+"}
        };

        public const string SERVLET_URI = "Servlet URI";
        public const string HTTP_PARAMETERS = "HTTP Parameters";
        public const string COOKIES = "Cookies";
        public const string HEADERS = "Headers";
        public const string SESSION_OBJECTS = "Session String Objects";


        /// <summary>
        /// Maps the entity names recognized inside a query string to their characters; "amp" is
        /// absent here because splitQueryString handles it on its own.
        /// </summary>
        private static readonly ADMap<string, char?> entityRefMap = getEntityRefMap();

        private static ADMap<string, char?> getEntityRefMap() {
            ADHashMap<string, char?> m = new ADHashMap<string, char?>();
            m.put("lt", Convert.ToChar('<'));
            m.put("gt", Convert.ToChar('>'));
            m.put("quot", Convert.ToChar('\"'));
            m.put("apos", Convert.ToChar('\''));
            return m;
        }

        /// <summary>
        /// Cached request properties: each starts as null (or 0 for ints) and is filled on the
        /// first call of its getter. Null or 0 means "not fetched yet", so a value the reflector
        /// reports as null or 0 is fetched again on every call.
        /// </summary>
        protected internal string className = null;
        private string servletName = null;
        protected internal string uri = null;
        private string url = null;
        protected internal string httpMethod = null;
        private string host = null;
        private int port = 0;
        protected internal string sessionID = null;
        private string userPrincipal = null;
        private IList<RequestCookie> cookies = null;
        private ADHashSet<string> httpParamNames = null;
        private string remoteUser = null;
        private string pathInfo = null;
        private string contextPath = null;
        private string queryString = null;
        private string servletPath = null;
        private int contentLength = 0;

        // fields for V3
        private string localAddr = null;
        private int localPort = 0;
        private string remoteAddr = null;
        private int remotePort = 0;

        protected internal string envClassName;
        /// <summary>
        /// Set by init only when an invoked object is given, and cleared by reset.
        /// </summary>
        protected internal Type invokedObjectClass = null;
        protected internal object invokedObject = null;
        protected internal object requestObject = null;
        public bool jRubyRequest = false;
        public bool coldFusionRequest = false;

        // variables related to parameter parsing
        private bool appHasLoadedParameters = false;
        /// <summary>
        /// Built at most once per request by createMapOfParametersFromQueryString; stays null when
        /// the request has no query string.
        /// </summary>
        protected internal ADMap<string, string[]> mapOfParameterValuesFromQueryString = null;
        /// <summary>
        /// Created in init and nulled in reset, so isAppHasLoadedParameters may only be called
        /// between init and reset.
        /// </summary>
        private WrappedServletRequestParamSafetyTester paramParsedSafetyTester = null;

        /// <summary>
        /// These two flags change only through their setters and are cleared by reset.
        /// </summary>
        private bool transientBTRequest;
        private bool liveModeBTRequest;

        // variables related to accessor refactoring
        protected internal IHttpRequestReflector requestReflector = null;
        /// <summary>
        /// Set only by the five-argument init and kept across reset.
        /// </summary>
        protected internal IHttpResponseReflector responseReflector = null;

        // variables clearing up tx monitor coupling
        private readonly ITransactionMonitor txMonitor = TransactionMonitor.instance();

        // since this is a pooled object, we initialize this once and 
        // use this when we want to reset this class!
        private readonly IHttpRequestReflector statelessRequestReflector
                = RequestReflector.getInstance();
        /*
         *  BEGIN: Pooled Object Methods
         */

        public virtual ServletRequest init(object httpRequest, object invokedObject, string envClassName
                                           , IHttpRequestReflector requestReflector
                                           , IHttpResponseReflector responseReflector) {
            // The reflectors are stored before delegating, so the three-argument init can still
            // replace requestReflector with an interface accessor.
            this.requestReflector = requestReflector;
            this.responseReflector = responseReflector;
            return init(httpRequest, invokedObject, envClassName);
        }

        /// <summary>
        /// Binds the request and leaves the reflectors alone unless the request implements
        /// IHttpServletRequest. The cached getter fields are not cleared here, so a reused pooled
        /// instance must have been reset first.
        /// </summary>
        public virtual ServletRequest init(object httpRequest, object invokedObject, string envClassName) {
            if (invokedObject != null) {
                this.invokedObjectClass = invokedObject.GetType();
            }
            this.invokedObject = invokedObject;
            this.requestObject = httpRequest;
            this.envClassName = envClassName;
            // A new tester is bound on every init, so the "parameters parsed" check always looks
            // at the current request.
            paramParsedSafetyTester = new WrappedServletRequestParamSafetyTester(this.requestObject);

            // This is here as SPI apps are getting instrumented methods, in which 
            // the first parameter is not the actual servlet request.
            var isIHttpServletRequest = requestObject is IHttpServletRequest;
            if (isIHttpServletRequest) {
                IHttpServletRequest servletHttpReq = (IHttpServletRequest) requestObject;
                // This accessor is tied to this one request object; reset swaps it back for the
                // shared stateless reflector.
                this.requestReflector = new ServletRequestIntfAccessor(servletHttpReq, logger);
            }

            if (logger.IsDebugEnabled) {
                logger.Debug($"Object {requestObject} {(isIHttpServletRequest ? "is" : "is not")} an instance of IHttpServletRequest");
            }

            return this;
        }
        /*
         * END: Pooled Object Methods
         */

        public override void reset() {
            // Clears every cached property so the pooled object cannot carry values over from a
            // previous request. Any new cache field added to the class needs a matching line here.
            base.reset();

            this.className = null;
            this.servletName = null;
            this.uri = null;
            this.url = null;
            this.httpMethod = null;
            this.host = null;
            this.port = 0;
            this.sessionID = null;
            this.userPrincipal = null;
            this.cookies = null;
            this.httpParamNames = null;
            this.remoteUser = null;
            this.pathInfo = null;
            this.contextPath = null;
            this.queryString = null;
            this.servletPath = null;
            this.contentLength = 0;

            this.localAddr = null;
            this.localPort = 0;
            this.remoteAddr = null;
            this.remotePort = 0;

            this.envClassName = null;
            this.invokedObjectClass = null;
            this.invokedObject = null;
            this.requestObject = null;

            // Only the per-request accessor is replaced; a reflector passed to the five-argument
            // init stays in place.
            if (requestReflector is ServletRequestIntfAccessor) {
                this.requestReflector = statelessRequestReflector;
            }

            this.jRubyRequest = false;
            this.coldFusionRequest = false;
            this.mapOfParameterValuesFromQueryString = null;
            this.appHasLoadedParameters = false;

            // must recheck whether the request object has been loaded on reset
            this.paramParsedSafetyTester = null;

            // Indicate Live Mode and transient BizTransaction Request Status
            this.transientBTRequest = false;
            this.liveModeBTRequest = false;
        }

        public virtual IHttpRequestReflector getRequestReflector() {
            return requestReflector;
        }

        public virtual IHttpResponseReflector getResponseReflector() {
            return responseReflector;
        }

        /// <summary>
        /// Not cached, unlike getClassName. Returns an empty string rather than null when there is
        /// no invoked object.
        /// </summary>
        public virtual string getSimpleClassName() {
            if (invokedObject != null)
                return requestReflector.getSimpleClassName(invokedObject);

            return "";
        }


        /// <summary>
        /// Returns null when there is no invoked object; otherwise the reflector's answer is
        /// cached.
        /// </summary>
        public virtual string getClassName() {
            if ((invokedObject != null) && (className == null)) {
                className = requestReflector.getClassName(invokedObject);
            }
            return className;
        }

        public virtual object getRequest() {
            return requestObject;
        }

        /// <summary>
        /// For a URI ending in ".jsp" the name is the last path segment: "/app/pages/index.jsp"
        /// gives "index.jsp". That branch is recomputed on every call and bypasses the servletName
        /// cache.
        /// </summary>
        public virtual string getServletName() {
            string thisUri = getUri();
            if (StringOperations.isNotEmpty(thisUri) && thisUri.EndsWith(".jsp")) {
                return thisUri.Substring(thisUri.LastIndexOf('/') + 1);
            }
            if (servletName == null) {
                servletName = requestReflector.getServletName(invokedObject);
            }
            return servletName;
        }

        public virtual string getHttpMethod() {
            if (httpMethod == null) {
                httpMethod = requestReflector.getHTTPMethod(requestObject);
            }
            return httpMethod;
        }

        public virtual string getUri() {
            if (uri == null) {
                uri = requestReflector.getURI(requestObject);
            }
            return uri;
        }


        public virtual string getUrl() {
            if (url == null) {
                url = requestReflector.getURL(requestObject);
            }
            return url;
        }

        public virtual string getSessionID() {
            if (sessionID == null) {
                sessionID = requestReflector.getSessionID(requestObject);
            }
            return sessionID;
        }

        public virtual string getUserPrincipal() {
            if (userPrincipal == null) {
                userPrincipal = requestReflector.getUserPrincipal(requestObject);
            }
            return userPrincipal;
        }

        public virtual string getHost() {
            if (host == null) {
                host = requestReflector.getHost(requestObject);
            }
            return host;
        }

        /// <summary>
        /// Zero doubles as "not fetched", so a request whose port reflects as 0 is queried again on
        /// each call.
        /// </summary>
        public virtual int getPort() {
            if (port == 0) {
                port = requestReflector.getPort(requestObject);
            }
            return port;
        }
        /// <summary>
        /// Both zero and negative values count as unknown, so a length of 0 or -1 from the
        /// reflector is re-read on every call.
        /// </summary>
        public virtual int getContentLength() {
            if (contentLength == 0 || contentLength < 0) {
                contentLength = requestReflector.getContentLength(requestObject);
            }
            return contentLength;
        }

        /// <summary>
        /// Uses the reflector when the method is not POST, when the application has already parsed
        /// parameters, or when the old split rule is on; for an unparsed POST it reads only the
        /// query string. In the reflector branch, a name missing from getHttpParamNames yields null
        /// without asking the reflector for values.
        /// </summary>
        public virtual string[] getParameterValues(string name) {
            string[] result = null;
            if (!isMethodPOST() || isAppHasLoadedParameters() || txMonitor.isUseOldServletSplitOnGetParameterRule()) {
                //Only look at the params if it is listed in the names
                ADHashSet<string> parameterNames = getHttpParamNames();
                if (parameterNames != null && parameterNames.contains(name)) {
                    result = requestReflector.getParameterValues(requestObject, name);
                }
            }
            else {
                result = getParameterValuesFromQueryString(name);
            }
            return result;
        }

        /// <summary>
        /// Makes the same three-way choice as getParameterValues; the query-string branch returns
        /// null when there is no query string.
        /// </summary>
        public virtual ADMap<string, string[]> getParameterMap() {
            if (!isMethodPOST() || isAppHasLoadedParameters() || txMonitor.isUseOldServletSplitOnGetParameterRule()) {
                return requestReflector.getParamMap(requestObject);
            }
            else {
                return getParameterMapFromQueryString();
            }
        }

        public virtual string getRemoteUser() {
            if (remoteUser == null) {
                remoteUser = requestReflector.getRemoteUser(requestObject);
            }
            return remoteUser;
        }

        public virtual string getLocalAddr() {
            if (localAddr == null) {
                localAddr = requestReflector.getLocalAddr(requestObject);
            }
            return localAddr;
        }

        public virtual int getLocalPort() {
            if (localPort == 0) {
                localPort = requestReflector.getLocalPort(requestObject);
            }
            return localPort;
        }

        public virtual string getRemoteAddr() {
            if (remoteAddr == null) {
                remoteAddr = requestReflector.getRemoteAddr(requestObject);
            }
            return remoteAddr;
        }

        public virtual int getRemotePort() {
            if (remotePort == 0) {
                remotePort = requestReflector.getRemotePort(requestObject);
            }
            return remotePort;
        }

        /// <summary>
        /// Always tagged "entry". The class name passed is the className field as cached so far by
        /// getClassName, not a fresh lookup.
        /// </summary>
        public virtual SocketEvent getSocketEvent() {
            string localAddr = getLocalAddr();
            int localPort = getLocalPort();
            string remoteAddr = getRemoteAddr();
            int remotePort = getRemotePort();
            string eventType = "entry";

            return new SocketEvent(eventType, localAddr, localPort, remoteAddr, remotePort, className);
        }

        public virtual string getContextPath() {
            if (contextPath == null) {
                contextPath = requestReflector.getContextPath(requestObject);
            }
            return contextPath;
        }

        /// <summary>
        /// A request without a query string keeps returning null and is re-read on each call;
        /// createMapOfParametersFromQueryString then leaves its map unset.
        /// </summary>
        public virtual string getQueryString() {
            if (queryString == null) {
                queryString = requestReflector.getQueryString(requestObject);
            }
            return queryString;
        }

        public virtual string getServletPath() {
            if (servletPath == null) {
                servletPath = requestReflector.getServletPath(requestObject);
            }
            return servletPath;
        }

        /// <summary>
        /// A missing cookie list is replaced by an empty one. Callers such as getCookieValue can
        /// then iterate without a null check, and the reflector is asked only once.
        /// </summary>
        public virtual IList<RequestCookie> getCookies() {
            if (cookies == null) {
                cookies = requestReflector.getCookies(requestObject);
                if (cookies == null) {
                    cookies = CollectionHelper.emptySerializableList<RequestCookie>();
                }
            }
            return cookies;
        }

        /// <summary>
        /// Returns the value of the first cookie whose name matches exactly (case-sensitive), or
        /// null when none does.
        /// </summary>
        public virtual string getCookieValue(string cookieName) {
            foreach (RequestCookie cookie in getCookies()) {
                if (cookie.getName().Equals(cookieName)) {
                    return cookie.getValue();
                }
            }
            return null;
        }

        public virtual string getEnvClassName() {
            return envClassName;
        }

        public virtual object getInvokedObject() {
            return invokedObject;
        }

        public virtual string getInvokedObjectClassName() {
            if (invokedObjectClass != null) {
                return ReflectionUtilityCommon.getName(invokedObjectClass);
            }
            return "";
        }

        public virtual Type getInvokedObjectClass() {
            return invokedObjectClass;
        }

        public virtual string getHeader(string headerName) {
            return requestReflector.getHeader(requestObject, headerName);
        }

        /// <summary>
        /// Wraps the single value from getHeader in a one-element enumerator; returns null, not an
        /// empty enumerator, when the header is absent.
        /// </summary>
        internal IEnumerator<string> getHeaders(string headerName) {
            var result = requestReflector.getHeader(requestObject, headerName);
            if (result != null) {
                return new List<string>() { result}.GetEnumerator();
            }
            return null;
        }

        /// <summary>
        /// Reads the correlation header and the baggage header and combines them into a
        /// CorrelationHeaders value, with baggage passed as an array.
        /// </summary>
        internal CorrelationHeaders getCorrelationHeaders() {
            var sidValue = requestReflector.getHeader(requestObject, "ralbevelheader");
            var baggage = CollectionHelper.enumeratorToEnumerable<string>(getHeaders("baggage"));
            return CorrelationHeaders.create(sidValue, CollectionExtensions.ToArray<string>(baggage));
        }

        public virtual IList<string> getHeaderNames() {
            return requestReflector.getHeaderNames(requestObject);
        }

        public virtual string getSessionObject(string sessionKey) {
            return requestReflector.getSessionObject(requestObject, sessionKey);
        }

        public virtual string getAttribute(string attrKey) {
            return requestReflector.getAttribute(requestObject, attrKey);
        }

        public virtual string getSessionObjectIfString(string sessionKey) {
            return requestReflector.getSessionObjectIfString(requestObject, sessionKey);
        }


        public virtual IEnumerator<string> getAllSessionKeysAsEnum() {
            return requestReflector.getAllSessionKeysAsEnum(requestObject);
        }

        /// <summary>
        /// Recomputes when the cache is null or holds the shared empty set. A POST that first got
        /// no names from the query string is therefore asked again, and it takes the reflector
        /// branch once the application has parsed its parameters.
        /// </summary>
        public virtual ADHashSet<string> getHttpParamNames() {
            if (httpParamNames == null || httpParamNames == EMPTY_STRING_SET) {
                if (!isMethodPOST() || isAppHasLoadedParameters() || txMonitor.isUseOldServletSplitOnGetParameterRule()) {
                    httpParamNames = requestReflector.getParamNames(requestObject);
                }
                else {
                    httpParamNames = getHttpParamNamesFromQueryString();
                }
            }
            return httpParamNames;
        }

        public virtual bool isjRubyRequest() {
            return jRubyRequest;
        }

        public virtual void setjRubyRequest(bool jRubyRequest) {
            this.jRubyRequest = jRubyRequest;
        }

        public virtual bool isColdFusionRequest() {
            return coldFusionRequest;
        }

        public virtual void setColdFusionRequest(bool coldFusionRequest) {
            this.coldFusionRequest = coldFusionRequest;
        }

        /// <summary>
        /// Calls the caching getters, so formatting the request fills className, httpMethod and uri
        /// as a side effect.
        /// </summary>
        public override string ToString() {
            StringBuilder buffer = new StringBuilder();
            buffer.Append(ReflectionUtilityCommon.getClassSimpleName(GetType()) + " [");
            buffer.Append("\nHttp Method - ").Append(getHttpMethod());
            buffer.Append(", Class Name -").Append(getClassName());
            buffer.Append(", URI -").Append(getUri());
            buffer.Append(", Invoked Obj Class -").Append(getInvokedObjectClassName());
            buffer.Append(", Env Obj Class -").Append(getEnvClassName());
            buffer.Append("\n]");
            return buffer.ToString();
        }

        public virtual void setAttribute(string name, object value) {
            requestReflector.setAttribute(requestObject, name, value);
        }

        /// <summary>
        /// The flag latches: once the tester reports parsed parameters it stays true until reset,
        /// while a false result is re-checked on every call.
        /// </summary>
        public virtual bool isAppHasLoadedParameters() {
            if (!appHasLoadedParameters) {
                appHasLoadedParameters = paramParsedSafetyTester.haveParametersBeenParsed();
            }
            return appHasLoadedParameters;
        }

        public virtual void setAppHasLoadedParameters(bool appHasLoadedParameters) {
            this.appHasLoadedParameters = appHasLoadedParameters;
        }

        /// <summary>
        /// Builds the map on demand; returns null for an unknown name or when there is no query
        /// string.
        /// </summary>
        public virtual string[] getParameterValuesFromQueryString(string name) {
            createMapOfParametersFromQueryString();
            if (mapOfParameterValuesFromQueryString != null) {
                return mapOfParameterValuesFromQueryString.get(name);
            }
            return null;
        }

        /// <summary>
        /// Returns null for non-POST requests even when a query string exists.
        /// </summary>
        public virtual ADMap<string, string[]> getParameterMapFromQueryString() {
            if (isMethodPOST()) {
                createMapOfParametersFromQueryString();
                return mapOfParameterValuesFromQueryString;
            }
            return null;
        }

        /// <summary>
        /// Falls back to the shared empty set for non-POST requests or a missing query string;
        /// getHttpParamNames recognizes that set and retries.
        /// </summary>
        private ADHashSet<string> getHttpParamNamesFromQueryString() {
            ADHashSet<string> paramNames = EMPTY_STRING_SET;
            if (isMethodPOST()) {
                createMapOfParametersFromQueryString();
                if (mapOfParameterValuesFromQueryString != null) {
                    paramNames = new ADHashSet<string>(mapOfParameterValuesFromQueryString.Keys);
                }
            }
            return paramNames;
        }

        public virtual bool isTransientBTRequest() {
            return transientBTRequest;
        }

        public virtual void setTransientBTRequest(bool transientBTRequest)
        {
            this.transientBTRequest = transientBTRequest;
        }

        public virtual bool isLiveModeBTRequest() {
            return liveModeBTRequest;
        }

        public virtual void setLiveModeBTRequest(bool liveModeBTRequest) {
            this.liveModeBTRequest = liveModeBTRequest;
        }

        /// <summary>
        /// Case-sensitive, so only the exact string "POST" counts; a null method counts as not
        /// POST.
        /// </summary>
        private bool isMethodPOST() {
            return ("POST").Equals(getHttpMethod());
        }

        /// <summary>
        /// Synchronized on the instance, so concurrent callers build the map only once, and the
        /// null check makes later calls no-ops. With no query string the map stays null, and every
        /// call repeats the check.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal virtual void createMapOfParametersFromQueryString() {
            if (mapOfParameterValuesFromQueryString == null) {
                // Creating a copy to be returned so that the original map would not be corrupted
                ADHashMap <string, string[]> copyOfMapOfParametersFromQueryString = null;
                string queryString = getQueryString();
                if (queryString != null) {
                    copyOfMapOfParametersFromQueryString = new ADHashMap<string, string[]>();
                    string[] splitString = splitQueryString(queryString);
                    foreach (string param in splitString) {
                        string[] nameAndValueTokens = StringRegexOperations.Split(param, "=");
                        // Pairs that do not split into exactly two tokens are dropped, such as
                        // "a=1=2". Names are kept as written and only the value is decoded.
                        if (nameAndValueTokens.Length == 2) {
                            string[] originalArray = copyOfMapOfParametersFromQueryString.get(nameAndValueTokens[0]);
                            string decodedValue = editQueryStringValue(nameAndValueTokens[1]);
                            // Repeated names accumulate in order: "a=1&a=2" yields a → {"1", "2"}.
                            // For each repeat, the array is copied into one that is one element
                            // longer.
                            if (originalArray == null) {
                                copyOfMapOfParametersFromQueryString.put(nameAndValueTokens[0],
                                        new string[] {decodedValue});
                            }
                            else {
                                string[] destArray = new string[originalArray.Length + 1];
                                Array.Copy(originalArray, 0, destArray, 0, originalArray.Length);
                                destArray[destArray.Length - 1] = decodedValue;
                                copyOfMapOfParametersFromQueryString.put(nameAndValueTokens[0], destArray);
                            }
                        }
                    }
                }

                // The field is assigned only after the local map is fully built.
                mapOfParameterValuesFromQueryString = copyOfMapOfParametersFromQueryString;
            }
        }

        // this routine is functionally a replica of StringOperations.regionalSplit, 
        // except that we ignore the ampersand if and only if it precedes one of 
        // the following entity references: "lt", "gt", "apos", and "quot".
        // also, while we continue to provide support for the web-escape version of
        // ampersand ("&amp;"), we do not treat an ampersand in this version as an
        // entity reference, so we pass it along as is ("&amp;") within the relevant
        // token.
        public static string[] splitQueryString(string originalString) {
            // Example: "x=1&lt;2&b=3" yields {"x=1<2", "b=3"}. An empty string yields an empty
            // array. A trailing ampersand adds no empty token, but a leading one yields an initial
            // "".
            List<string> queryStringTokens = new List<string>();

            // buf holds the unread remainder, and each pass removes the consumed text and its
            // ampersand from its front. curToken collects the current token across entity
            // references.
            StringBuilder buf = new StringBuilder(originalString);
            StringBuilder curToken = null;
            // Each ampersand either ends the current token or, when a recognized entity reference
            // follows it, is replaced by that entity's character so the token continues.
            for (int idx; (idx = StringOperations.builderIndexOf(buf, "&")) >= 0; ) {
                if (curToken == null) {
                    curToken = new StringBuilder();
                }

                // if the ampersand is at position zero, don't trigger the
                // addition of something to the token.
                if (idx > 0) {
                    curToken.Append(StringOperations.builderSubstr(buf, idx));
                }
                buf.Remove(0, idx + 1); // skip past token and ampersand

                // An ampersand at the very end adds nothing more; the pending token is added after
                // the loop.
                if (buf.Length == 0) {
                    break;
                }

                // The position is counted from the character right after the ampersand, so "lt;"
                // gives 2. The range check admits names of one to four characters, so "&x;" is
                // looked up as well.
                int semicolonPos = StringOperations.builderIndexOf(buf, ";");

                // now see if the next string is an entity reference
                char addedChar = '\0';
                // xml: an entity ref must be followed by a semicolon, and must be 2-4 characters long
                //  (we exclude the ampersand itself).
                if (semicolonPos is > 0 and <= 4) {
                    string entityRefString = StringOperations.builderSubstr(buf, semicolonPos);
                    // "amp;" is dropped from the buffer and addedChar stays '\0', so the token
                    // ends here: "a=1&amp;b=2" yields {"a=1", "b=2"}.
                    if (entityRefString.Equals("amp")) {
                        // See comments above re: preserving web-escaped chars.
                        // no-op necessary.
                        buf.Remove(0, semicolonPos + 1);
                    }
                    else {
                        // An unknown name leaves the buffer untouched and the token ends:
                        // "a=1&foo;b" splits into {"a=1", "foo;b"}.
                        addedChar = getEntityRefChar(entityRefString);
                        if (addedChar > '\0') {
                            buf.Remove(0, semicolonPos + 1);
                        }
                    }
                }

                if (addedChar > '\0') {
                    curToken.Append(addedChar);
                }
                else {
                    // Empty tokens are kept: "a&&b" yields {"a", "", "b"}, because the second
                    // ampersand sits at position zero of the remainder.
                    queryStringTokens.Add(curToken.ToString());
                    curToken = null;
                }
            }

            // Text after the last ampersand either becomes the final token or finishes one that an
            // entity reference kept open.
            if (buf.Length > 0) {
                if (curToken == null) {
                    curToken = new StringBuilder();
                }
                curToken.Append(buf);
            }

            if (curToken != null) {
                queryStringTokens.Add(curToken.ToString());
            }

            return CollectionHelper.collectionToArray<string>(queryStringTokens, new string[queryStringTokens.Count]);
        }

        /// <summary>
        /// Returns '\0' for names not in entityRefMap; splitQueryString treats '\0' as "not an
        /// entity".
        /// </summary>
        private static char getEntityRefChar(string entityRefString) {
            char ret = '\0';
            char? entityRefValue = entityRefMap.get(entityRefString);
            if (entityRefValue != null) {
                ret = entityRefValue.Value;
            }
            return ret;
        }

        /// <summary>
        /// Applies the percent-escape replacements in array order with regex replaceAll. The
        /// patterns hold no regex metacharacters, and quoteReplacement keeps "\" and "$" literal in
        /// the output. Order matters: "%2520" becomes "%20", since "%25" is decoded after the "%20"
        /// pass. Matching is case-sensitive, so "%2f" stays as is, and a literal "+" is left
        /// unchanged.
        /// </summary>
        private string editQueryStringValue(string originalValue) {
            string newValue = originalValue;
            foreach (string[] replace in URL_REPLACE_STRINGS) {
                newValue = StringRegexOperations.replaceAll(newValue, replace[0],
                        StringRegexOperations.Matcher.quoteReplacement(replace[1]));
            }
            return newValue;
        }

    }
}
