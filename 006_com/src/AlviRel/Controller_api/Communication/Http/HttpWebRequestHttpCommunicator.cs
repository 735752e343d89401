/*
 * Sends HTTP requests to one configured target server through HttpWebRequest, applying connection,
 * TLS, certificate, proxy and authentication settings. The constructor tunes the shared service
 * point for the target. It may add TLS 1.2 to the process-wide protocols, build Basic credentials,
 * prepare a reflection-based setter for a custom server certificate check, and load a client
 * certificate for mutual TLS. Send resolves the relative URI against the target, builds the
 * request through SetupRequest and AddAuthInfo, writes any body, and passes the status and body
 * stream to the caller's callback. Failures become HttpCommunicatorException. The proxy
 * authorization header of the first sent request decides keep-alive and HTTP/1.0 use for later
 * proxied requests.
 */
using AlviRel.Agent.Conf;
using AlviRel.Log;
using AlviRel.Utils.Communication;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using AlviRel.Controller_api.OpenTelemetry;

namespace AlviRel.Controller_api.Communication.Http
{
    class HttpWebRequestHttpCommunicator : HttpCommunicator
    {

        /// <summary>
        /// Basic credentials scoped to the target server. Set only when the credential type is
        /// Basic, and handed to each request by AddAuthInfo.
        /// </summary>
        private readonly ICredentials _httpCredentials;
        /// <summary>
        /// Compiled setter for HttpWebRequest.ServerCertificateValidationCallback, found by
        /// reflection so runtimes without the property still work. It stays null when the property
        /// is missing.
        /// </summary>
        private readonly Action<HttpWebRequest, RemoteCertificateValidationCallback> _setServerCertificateValidationCallback;
        /// <summary>
        /// Per-request server certificate check. It is set only when the setter exists and the
        /// provider reports valid, so SetupServerCertificateValidation can call the setter whenever
        /// this is non-null.
        /// </summary>
        private readonly RemoteCertificateValidationCallback _certificateValidationCallback;
        /// <summary>
        /// Client certificate for mutual TLS. Null when mutual SSL is not configured or the
        /// thumbprint matched nothing.
        /// </summary>
        private readonly X509Certificate _clientCertificate;

        /// <summary>
        /// Both flags are written once, after the first Send. Before that, _isProxyAuthProtocolSet
        /// is false, so AddAuthInfo turns keep-alive off for the first proxied request.
        /// </summary>
        private bool _isProxyAuthProtocolNtlm;
        private bool _isProxyAuthProtocolSet;

        /// <summary>
        /// Process-wide switch read by GetHttpWebResponse on every call; volatile so a change made
        /// on another thread is seen.
        /// </summary>
        public static volatile bool UseAsyncHttpRequest;

        public HttpWebRequestHttpCommunicator(HttpCommunicatorSettings settings) : base(settings)
        {
            // These service point values apply to every connection the process makes to the target
            // server, not only to this instance. They allow at most 4 concurrent connections and
            // turn off the Expect: 100-continue handshake.
            var servicePoint = ServicePointManager.FindServicePoint(settings.TargetServer);
            servicePoint.ConnectionLimit = 4;
            servicePoint.Expect100Continue = false;
            servicePoint.ReceiveBufferSize = 32768;
            if (settings.UseTls12)
            {
                //Framework version Check - TLS 1.2 is supported on .Net Framework 4.5+
                if (SystemInformation.IsFramework4OrGreater())
                {
                    // Flags are ORed into the current value so protocols already enabled stay on.
                    // For example, Tls (192) | Tls12 (3072) gives 3264. The change affects every
                    // ServicePointManager user in the process.
                    var curSecurityProtocol = (int) ServicePointManager.SecurityProtocol;
                    if((curSecurityProtocol & ((int)SecurityProtocolType.Tls12)) != 0)
                    {
                        Log.Info("SecurityProtocol already has TLS 1.2 enabled");
                    }
                    else
                    {
                        ServicePointManager.SecurityProtocol = (SecurityProtocolType) (((int) SecurityProtocolType.Tls12) | curSecurityProtocol);
                        Log.Info($"Updated SecurityProtocol from {(SecurityProtocolType) curSecurityProtocol} to {ServicePointManager.SecurityProtocol}");
                    }
                }
                else
                {
                    Log.Info("Framework less than 4.5. TLS 1.2 not supported.");
                }
            }

            // used to encode outgoing of the custom required auth
            if (Settings.Credentials?.Type == AuthenticationSettings.AuthenticationType.Basic)
            {
                // The cache answers only Basic challenges for URIs under the target server prefix,
                // so these credentials are not offered to other hosts or schemes.
                _httpCredentials = new CredentialCache
                {
                    { Settings.TargetServer, "Basic", new NetworkCredential(Settings.Credentials.Username, Settings.Credentials.Password) }
                };
            }

            if (settings.SslCustomCheck != null)
            {
                var checkDisabled = false;
                //This feature is supported in .Net Framework beyond 4.5 or .Net Core 2.0
                var propertyInfo = typeof(HttpWebRequest).GetProperty(
                    "ServerCertificateValidationCallback",
                    BindingFlags.Public | BindingFlags.Instance
                );

                // Without the property, the warning is logged and no certificate file or directory
                // is loaded at all.
                if (propertyInfo == null)
                {
                    Log.Warn("Custom Server Certificate validation for Ssl Connection is not supported on the current runtime. It is supported on .Net Core 2.0 or higher, .Net Framework 4.5 or higher or .Net Standard 2.0 or higher. Please consider upgrading .Net Runtime to a higher version. Alternatively please add the certificate to the local Trusted Root and disable this feature");
                    checkDisabled = true;
                }
                else
                {
                    // The property setter is bound as an open instance delegate, so its first
                    // argument is the request that receives the callback.
                    _setServerCertificateValidationCallback =
                        (Action<HttpWebRequest, RemoteCertificateValidationCallback>) Delegate.CreateDelegate(
                            typeof(Action<HttpWebRequest, RemoteCertificateValidationCallback>),
                            propertyInfo.GetSetMethod()
                        );
                }

                if (!checkDisabled)
                {
                    ServerCertificateValidationProvider certificateProvider = null;
                    // A certificate file takes precedence over a directory. If neither is
                    // configured, the provider stays null and the failure warning below is logged.
                    if (!string.IsNullOrEmpty(settings.SslCustomCheck.CertificateFile))
                    {
                        Log.Info($"Loading Trusted Certificate for Ssl Connection from the file: {settings.SslCustomCheck.CertificateFile}");
                        certificateProvider =
                            ServerCertificateValidationProvider.FromCertificateFile(settings
                                .SslCustomCheck.CertificateFile);
                    }
                    else if (!string.IsNullOrEmpty(settings.SslCustomCheck.CertificateDirectory))
                    {
                        Log.Info($"Loading Trusted Certificates for Ssl Connection from the directory: {settings.SslCustomCheck.CertificateDirectory}");
                        certificateProvider =
                            ServerCertificateValidationProvider.FromCertificateDirectory(settings
                                .SslCustomCheck.CertificateDirectory);
                    }

                    if (certificateProvider != null && certificateProvider.IsValid)
                    {
                        _certificateValidationCallback = certificateProvider.ValidationCallback;
                        Log.Info("Setup for Custom Server Certificate validation for Ssl Connection is Successful");
                    }
                    else
                    {
                        Log.Warn("Failed to setup Custom Server Certificate validation for Ssl Connection. Please check setup warnings for more details");
                    }
                }
            }

            if (settings.MutualSslSettings != null)
            {
                // Looks the client certificate up by its configured thumbprint.
                var mm = new SslMutualAuthCertificateLoader(settings.MutualSslSettings.CertificateThumbPrint);
                _clientCertificate = mm.GetClientCertificate();

                // A missing certificate only produces a warning; requests are then sent without a
                // client certificate.
                if (_clientCertificate == null)
                {
                    Log.Warn("SSL Mutual Authentication - No client certificate found. Review agent configuration and/or certificate store.");
                }
            }
        }

        /// <summary>
        /// Attaches the custom check to this single request rather than through
        /// ServicePointManager. A null callback leaves the default validation in place.
        /// </summary>
        private void SetupServerCertificateValidation(HttpWebRequest request)
        {
            if (_certificateValidationCallback != null)
            {
                _setServerCertificateValidationCallback.Invoke(request, _certificateValidationCallback);
            }
        }

        /// <summary>
        /// Builds the request with client certificate, timeouts, plain headers and certificate
        /// check. Proxy and authentication are added later by AddAuthInfo, after the request has
        /// been logged.
        /// </summary>
        private HttpWebRequest SetupRequest(Uri uri, Dictionary<string, string> additionalHeaders, int timeout)
        {
            //Prevent accidental outbound http calls
            HttpWebRequest request;
            if (Settings.ForceHttpWebRequest)
            {
                // WebRequest.Create picks the request type from registered URI prefixes. The
                // reflective constructor call, with the URI and a null second argument, always
                // yields an HttpWebRequest.
                request = (HttpWebRequest) Activator.CreateInstance(typeof(HttpWebRequest) ,
                    BindingFlags.CreateInstance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                    null, new object[] { uri, null }, CultureInfo.InvariantCulture);
            }
            else
            {
                request = (HttpWebRequest) WebRequest.Create(uri);
            }
            
            //this allows mutual TLS auth
            if (_clientCertificate != null)
            {
                Log.Trace($"Enabling SSL Mutual authentication");
                request.AuthenticationLevel = AuthenticationLevel.MutualAuthRequired;
                request.ClientCertificates.Add(_clientCertificate);
            }

            // With PreAuthenticate, once a challenge has been answered, later requests to the same
            // URI carry the Authorization header without waiting for another 401.
            request.PreAuthenticate = true;
            // One value, in milliseconds, bounds both the wait for the response and each read or
            // write on the streams.
            request.Timeout = timeout;
            request.ReadWriteTimeout = timeout;

            if(additionalHeaders != null)
            {
                foreach (var additionalHeader in additionalHeaders)
                {
                    // AddHeader routes User-Agent to its property, because Headers.Add rejects
                    // that restricted header.
                    AddHeader(request , additionalHeader.Key, additionalHeader.Value);
                }
            }

            SetupServerCertificateValidation(request);

            return request;
        }

        public override void Send(byte[] data, Uri relativeUri, string method, string contentType,
            Dictionary<string, string> additionalHeaders, Dictionary<string, string> additionalSecuredHeaders,string userAgent,
            Func<HttpStatusCode, Stream, bool> processResponse, int timeout)
        {
            //HttpWebRequest sends traceparent header which results in pointless distributed tracing. We therefore disable activity instrumentation in this scope.
            using (SuppressInstrumentationScope.Begin())
            {
                // Rejecting absolute URIs keeps every request on Settings.TargetServer.
                if(relativeUri.IsAbsoluteUri)
                {
                    throw new ArgumentException("RelativeUri should not be absolute", nameof(relativeUri));
                }

                // Standard relative resolution: a base path /controller/ with api/x gives
                // /controller/api/x, but a base /controller without a trailing slash gives /api/x.
                var uri = new Uri(Settings.TargetServer, relativeUri);

                HttpCommunicator.HeartBeatLog.Info($"Server: {uri}");

                var request = SetupRequest(uri, additionalHeaders, timeout);
                request.Method = method;
                if (!string.IsNullOrEmpty(userAgent))
                {
                    //UserAgent need to be set using a property
                    request.UserAgent = userAgent;
                }
                if (!string.IsNullOrEmpty(contentType))
                {
                    request.ContentType = contentType;
                }

                // Logged before AddAuthInfo runs, so secured headers and the Authorization header
                // do not appear in the traced header list.
                LogRequestInfo(request, data);

                // This runs outside the try below. An unknown credential type therefore throws
                // before the finally block can set the proxy flag.
                AddAuthInfo(request, additionalSecuredHeaders);

                // Becomes true only on a WebException or when the callback rejects the response;
                // any other exception leaves the DNS cache alone.
                var flushDnsCacheOnError = false;
                try
                {
                    if (data != null)
                    {
                        // The length is set before the request stream is opened, so the
                        // Content-Length header matches the bytes written. With null data no body
                        // is sent.
                        request.ContentLength = data.Length;
                        using (var stream = request.GetRequestStream())
                        {
                            stream.Write(data, 0, data.Length);
                            stream.Close();
                        }
                    }

                    // GetHttpWebResponse returns error-status responses instead of throwing, so
                    // statuses such as 404 or 500 still reach processResponse.
                    using (var response = GetHttpWebResponse(request))
                    {
                        Stream responseStream = null;
                        try
                        {
                            responseStream = response.GetResponseStream();
                            // Passed by ref, so the helper may leave a different stream in the
                            // variable. The callback and the Dispose in finally both use whatever
                            // stream ends up there.
                            LogResponseInfo(response, ref responseStream);
                            // A false return from the callback counts as a failure, exactly like a
                            // transport error.
                            if (!processResponse(response.StatusCode, responseStream))
                            {
                                flushDnsCacheOnError = true;
                                throw new HttpCommunicatorException(string.Format(
                                    "Failed to execute request to endpoint [{0}]. Unexpected response status code [{1}].",
                                    uri, response.StatusCode));
                            }
                        }
                        finally
                        {
                            responseStream?.Dispose();
                        }
                    }
                }
                catch (WebException e)
                {
                    // Reached for failures that carry no HttpWebResponse, such as name resolution,
                    // connection or timeout errors. These can also come from writing the request
                    // body.
                    flushDnsCacheOnError = true;
                    throw new HttpCommunicatorException(string.Format("Failed to execute request to endpoint [{0}].", uri), e);
                }
                finally
                {
                    // Runs on success and failure alike, so the first request that gets this far
                    // fixes the proxy flags for the rest of the instance's life.
                    SetProxyAuthProtocolIsNtlmFlag(request.Headers);

                    // Both a failure and the setting are required. Only the target host's entry is
                    // flushed.
                    if (flushDnsCacheOnError && Settings.FlushDnsCacheOnError)
                    {
                        DnsUtils.FlushControllerDnsCacheEntry(Settings.TargetServer.Host);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the proxy, secured headers and configured credentials after the request has been
        /// logged.
        /// </summary>
        private void AddAuthInfo(HttpWebRequest request, Dictionary<string, string> additionalSecuredHeaders)
        {
            if (Settings.Proxy != null)
            {
                request.Proxy = Settings.Proxy;
                Log.Trace($"Request (HashCode={request.GetHashCode()}) is using proxy {Settings.Proxy.Address}");

                if (Settings.Proxy.Credentials != null)
                {
                    // With proxy credentials, the first request goes without keep-alive and later
                    // ones keep the connection. If that first request used NTLM, later ones also
                    // use HTTP/1.0.
                    request.KeepAlive = _isProxyAuthProtocolSet;
                    if (_isProxyAuthProtocolNtlm)
                    {
                        request.ProtocolVersion = HttpVersion.Version10;
                    }
                }
            }

            if (additionalSecuredHeaders != null)
            {
                foreach (var additionalHeader in additionalSecuredHeaders)
                {
                    AddHeader(request, additionalHeader.Key, additionalHeader.Value);
                    // Only the header name is traced, never its value.
                    Log.Trace($"Request (HashCode={request.GetHashCode()}) header {additionalHeader.Key} added");
                }
            }

            if (Settings.Credentials != null)
            {
                switch (Settings.Credentials.Type)
                {
                    // The handler answers a Basic challenge from the cache built in the
                    // constructor.
                    case AuthenticationSettings.AuthenticationType.Basic:
                        request.Credentials = _httpCredentials;
                        request.PreAuthenticate = true;
                        break;
                    case AuthenticationSettings.AuthenticationType.ForceBasic:
                        // Built by hand, without waiting for a challenge. For example, user a and
                        // password b give "Basic YTpi".
                        var authInfo = "Basic " +
                                    Convert.ToBase64String(Encoding.UTF8.GetBytes(Settings.Credentials.Username + ":" + Settings.Credentials.Password));
                        AddHeader(request, "Authorization", authInfo);
                        break;
                    case AuthenticationSettings.AuthenticationType.ForceBearer:
                        // The Password field carries the bearer token.
                        var tokenBearer = "Bearer " + Settings.Credentials.Password;
                        AddHeader(request, "Authorization", tokenBearer);
                        break;

                    default:
                        // Any other credential type aborts the Send before anything goes on the
                        // wire.
                        throw new ArgumentOutOfRangeException();
                }

                Log.Trace($"Request (HashCode={request.GetHashCode()}) has account username={Settings.Credentials.Username} with {Settings.Credentials.Type}");
            }
        }

        /// <summary>
        /// Only active at trace level. The payload is dumped as dash-separated hex, so the bytes
        /// 0x0A, 0xFF print as 0A-FF.
        /// </summary>
        private void LogRequestInfo(HttpWebRequest request, byte[] data)
        {
            if (!Log.IsTraceEnabled)
            {
                return;
            }

            var reqErrInfo = new StringBuilder(
                $"Sending controller {request.Method} request (HashCode={request.GetHashCode()}) to");
            var uri = request.RequestUri;
            reqErrInfo.Append($" host={uri.Host} port={uri.Port} endpoint={uri.AbsolutePath}");

            if (data != null)
            {
                reqErrInfo.Append($" payload size={data.Length}");
            }
            else
            {
                reqErrInfo.Append(" with no payload");
            }

            if (request.Headers.Count > 0)
            {
                reqErrInfo.Append(" and headers");
                foreach (var key in request.Headers.AllKeys)
                {
                    reqErrInfo.Append(" " + key + "=");
                    reqErrInfo.Append(request.Headers[key]);
                }
            }

            Log.Trace(reqErrInfo.ToString());

            var payloadStr = data == null ? null : BitConverter.ToString(data);
            Log.Trace($"Request (HashCode={request.GetHashCode()}) payload bytes [{payloadStr}]");
        }

        private static HttpWebResponse GetHttpWebResponse(HttpWebRequest request)
        {
            // this is due to https://stackoverflow.com/questions/9145667/how-to-get-httpwebresponse-when-the-server-returns-500-internal-server-error-us
            // when we throw the web exception we lose the response, we can extract the response from the web exception if required
            // std web exception handling practice
            HttpWebResponse response;
            // Both branches share one fallback. The filter catches only WebExceptions that carry
            // an HttpWebResponse, and every other WebException propagates to Send's catch.
            if (UseAsyncHttpRequest)
            {
                try
                {
                    // BUG AIT-41383: use async API. The sync web request leaves OS native socket resources lingering when the server throws an exception.
                    response = (HttpWebResponse) request.GetResponseAsync().GetAwaiter().GetResult();
                }
                catch (WebException e) when (e.Response is HttpWebResponse r)
                {
                    // GetAwaiter().GetResult() rethrows the original WebException rather than an
                    // AggregateException, so the same filter applies to the async path.
                    response = r;
                }
            }
            else
            {
                try
                {
                    response = (HttpWebResponse) request.GetResponse();
                }
                catch (WebException e) when (e.Response is HttpWebResponse r)
                {
                    response = r;
                }
            }

            return response;
        }

        /// <summary>
        /// Runs once per instance. Later calls return at once, whatever their headers contain.
        /// </summary>
        private void SetProxyAuthProtocolIsNtlmFlag(WebHeaderCollection headers)
        {
            if (_isProxyAuthProtocolSet)
            {
                return;
            }

            _isProxyAuthProtocolSet = true;
            // to be consistent with Java HttpClient
            var authProtocol = headers.Get("Proxy-Authorization");
            // True only when the request's Proxy-Authorization header starts with "NTLM ". For
            // example, "NTLM abc" gives true, while "Basic abc" or an absent header gives false.
            _isProxyAuthProtocolNtlm = !string.IsNullOrEmpty(authProtocol) &&
                                       string.Compare(authProtocol, 0, "NTLM ", 0, "NTLM ".Length) == 0;
        }

        /// <summary>
        /// Only active at trace level. The whole body is read into bytes, and the stream is passed
        /// by ref so the helper can leave a readable stream for the caller.
        /// </summary>
        private void LogResponseInfo(HttpWebResponse response, ref Stream resp)
        {
            if (!Log.IsTraceEnabled)
            {
                return;
            }

            var respInfo = new StringBuilder(string.Format("Response from controller {0} has status code {1}",
                response.ResponseUri, (int)response.StatusCode));

            if (response.Headers.Count > 0)
            {
                respInfo.Append(" and headers");
                foreach (var key in response.Headers.AllKeys)
                {
                    respInfo.Append(" " + key + "=");
                    respInfo.Append(response.Headers[key]);
                }
            }

            Log.Trace(respInfo.ToString());

            byte[] respPayload = AlviRel.Utils.Communication.StreamUtils.SafeConvertStreamToBytes(ref resp);
            var payloadStr = respPayload == null ? null : BitConverter.ToString(respPayload);
            Log.Trace($"Response payload bytes [{payloadStr}]");
        }

        private void AddHeader(HttpWebRequest request, string header, string value)
        {
            // Exact, case-sensitive match only; any other spelling goes to Headers.Add.
            if (header == "User-Agent")
            {
                request.UserAgent = value;
                return;
            }
            request.Headers.Add(header, value);
        }
    }
}
