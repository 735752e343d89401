using System;
using System.IO;
using System.Net;
using System.Text;
using AlviRel.Log;

namespace AlviRel.Agent.Galvovo.ControllerCommunication
{
    /// <summary>
    /// Base for HTTP calls to the controller: subclasses receive the response body through
    /// ProcessResponse while the open stream is still valid.
    /// </summary>
    internal abstract class ARESTCommunicator
    {
        private readonly string account;
        private readonly string key;
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Galvovo.ARESTCommunicator");

        public abstract void ProcessResponse(Stream resp);

        /// <summary>
        /// Only this constructor stores credentials; the parameterless one leaves account and key
        /// unset and changes global ServicePointManager settings instead.
        /// </summary>
        public ARESTCommunicator(string account, string key)
        {
            this.account = account;
            this.key = key;
        }

        public ARESTCommunicator()
        {
            // These settings are process-wide and affect every later request in the application,
            // not only this instance.
            ServicePointManager.DefaultConnectionLimit = 4;
            ServicePointManager.Expect100Continue = false;
        }

        public HttpStatusCode HttpStatus { get; private set; }

        public void Send(byte[] data, string url, string proxyAddress, int proxyPort)
        {
            var proxy = new WebProxy(proxyAddress, proxyPort);

            Send(data, url, proxy);
        }

        /// <summary>
        /// An empty or null payload turns the request into a GET, and any data turns it into a
        /// POST.
        /// </summary>
        public void Send(byte[] data, string url, WebProxy proxy = null)
        {
            var servicePoint = ServicePointManager.FindServicePoint(new Uri(url));
            // The buffer size is set on the shared service point for this URI, so it applies to
            // other requests to the same host as well.
            servicePoint.ReceiveBufferSize = 32000;

            var authRequest = WebRequest.Create(url) as HttpWebRequest;
            authRequest.Method = (data == null || data.Length == 0) ? "GET" : "POST";
            authRequest.PreAuthenticate = true;
            authRequest.Timeout = 60000;
            authRequest.ReadWriteTimeout = 60000;
            if (proxy != null)
                authRequest.Proxy = proxy;

            // The header is built by hand so the credentials go out with the first request and no
            // 401 challenge round trip is needed. The encoding here is the system default code
            // page, not UTF-8.
            var authInfo = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(GetUserName() + ":" + GetPassword()));
            authRequest.Headers.Add("Authorization", authInfo);
            authRequest.PreAuthenticate = true;

            if (data != null && data.Length > 0)
            {
                // ContentLength must be set before the request stream is opened, or the stream
                // cannot be written with a known length.
                authRequest.ContentLength = data.Length;

                using (Stream rs = authRequest.GetRequestStream())
                {
                    rs.Write(data, 0, data.Length);
                    rs.Close();
                }
            }

            // GetResponse throws WebException on non-success status codes, so HttpStatus is only
            // updated for responses that succeed.
            using (var resp = (HttpWebResponse)authRequest.GetResponse())
            {
                HttpStatus = resp.StatusCode;
                using (Stream respStream = resp.GetResponseStream())
                    ProcessResponse(respStream);
            }
        }

        //
        // HTTPS traffic is disallowed by default in .NET Framework 4.0 - need to explicitly configure it.
        //
        // https://msdn.microsoft.com/en-us/library/5w21t7c5(v=vs.100).aspx
        //
        // Important: If you are upgrading your application to use .NET Framework 4.5, the 
        // SecurityProtocolTypehttps://msdn.microsoft.com/en-us/library/system.net.securityprotocoltype(v=vs.110).aspx enumeration does not 
        // include the TLS 1.1 and TLS 1.2 protocols, which are exposed in .NET Framework 4.5 as the 
        // SecurityProtocolTypehttps://msdn.microsoft.com/en-us/library/system.security.authentication.sslprotocols(v=vs.110).aspx.Tls11 
        // and SecurityProtocolType.Tls12 enumeration members. Therefore, note that if you force an application to use a certain encryption 
        // protocol by using the SecurityProtocolType enumeration, you should not upgrade to .NET Framework 4.5. 
        // If you do, your application will not be able to use TLS 1.1 and TLS 1.2.
        //
        public static void SetTls12()
        {
            // On older runtimes the check returns early and leaves SecurityProtocol untouched.
            if ( !Conf.SystemInformation.IsFramework4OrGreater() )
            {
                Log.Info("Framework less than 4.5. TLS 1.2 not supported.");
                return;
            }

            // existing value
            int oldSecurityProtocol = (int)ServicePointManager.SecurityProtocol;

            // do all checks with ints, as SecurityProtocolType does not include all enums
            const int Tls12 = 3072;

            // don't change it if it already has this bit set
            if ((oldSecurityProtocol & Tls12) != 0 )
            {
                Log.Info("SecurityProtocol already has TLS 1.2 enabled");
                return;
            }

            // The TLS 1.2 protocol is defined in RFC 5246 as the successor to TLS 1.0 and TLS 1.1
            ServicePointManager.SecurityProtocol = (SecurityProtocolType)(Tls12 | oldSecurityProtocol);

            // Existing protocol flags are kept and TLS 1.2 is only added, so other enabled
            // protocols stay in place.
            Log.Info($"Updated SecurityProtocol from {(SecurityProtocolType)oldSecurityProtocol} to {ServicePointManager.SecurityProtocol}");
        }

        private string GetUserName()
        {
            // An empty account falls back to a default account suffix, so the user name always has
            // the form "ralbevel-agent@<account>".
            return string.IsNullOrEmpty(account) ? "ralbevel-agent@customer1" : "ralbevel-agent@" + account;
        }

        private string GetPassword()
        {
            return key;
        }
    }
}
