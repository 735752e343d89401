/*
 * Checks that a controller answers and accepts the given account credentials. The constructor
 * stores host, port, account name and key, and picks http or https. TestConnection builds the
 * applications REST URL and hands it to Connect, which sends a GET with a Basic authorization
 * header and returns the status code and response body. TestConnection then turns a body
 * containing the applications element into a success message and otherwise passes the body
 * through.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace AlviRel.Nuget.Galvovo
{
    /// <summary>
    /// Class used to validate connection to the controller.
    /// </summary>
    internal class ControllerCommunicator
    {
        private readonly string _accountName;
        private readonly string _accountKey;
        private readonly string _controllerHost;
        private readonly string _controllerPort;
        private readonly string _httpPrefix;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ControllerCommunicator(string controllerHost, string controllerPort, string accountName,
                                      string accountKey, bool ssl)
        {
            _accountName = accountName;
            _accountKey = accountKey;
            _controllerHost = controllerHost;
            _controllerPort = controllerPort;
            _httpPrefix = ssl ? "https" : "http";
        }

        /// <summary>
        /// Tests the connection to the controller.
        /// </summary>
        /// <param name="result">A success message or the controller's response.</param>
        /// <returns>The HTTP status code of the response.</returns>
        public HttpStatusCode TestConnection(out string result)
        {
            // make connection to controller
            // Input: controller host, port, account name, account key, whether to use SSL
            string controllerUrl = string.Format("{0}://{1}:{2}/controller/rest/applications", _httpPrefix, _controllerHost, 
                _controllerPort);
            // The empty body only makes Connect set ContentLength to zero; Connect never writes it
            // to the request.
            byte[] data = Encoding.UTF8.GetBytes(string.Empty);

            string responseStr;
            // No proxy is passed, so Connect leaves the request's default proxy in place.
            var status = Connect(data, controllerUrl, null, out responseStr);

            // Success is judged by the body, not the status: both the opening and closing
            // applications tags must appear, and any other body becomes the result text as is.
            if (responseStr.Contains("<applications>") && responseStr.Contains("</applications>"))
            {
                result = "Successfully connected to controller";
            }
            else
            {
                result = responseStr;
            }

            return status;
        }

        /// <summary>
        /// Make an http request.
        /// </summary>
        private HttpStatusCode Connect(byte[] data, string url, WebProxy proxy, out string responseStr)
        {
            var servicePoint = ServicePointManager.FindServicePoint(new Uri(url));
            // The service point is shared per scheme, host and port, so this 32000-byte receive
            // buffer also applies to other requests to the same endpoint.
            servicePoint.ReceiveBufferSize = 32 * 1000;

            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.Method = "GET";
            req.PreAuthenticate = true;
            // Both limits are 60000 ms, one minute: Timeout covers getting the response and
            // ReadWriteTimeout covers reading its stream.
            req.Timeout = 60000;
            req.ReadWriteTimeout = 60000;

            if (proxy != null)
            {
                req.Proxy = proxy;
            }

            // The header is built by hand from name:key encoded with the system default code page;
            // for example, name "a" and key "b" give "Basic YTpi".
            var authorizationCredentials = _accountName + ":" + _accountKey;            
            string authorizationString = "Basic " +
                     Convert.ToBase64String(Encoding.Default.GetBytes(authorizationCredentials));
            req.Headers.Add("Authorization", authorizationString);

            req.PreAuthenticate = true;
            req.ContentLength = data.Length;
            // GetResponse throws a WebException for error statuses and network failures, so in
            // those cases no status is returned and the exception reaches the caller.
            using (WebResponse response = req.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                responseStr = reader.ReadToEnd();
                return ((HttpWebResponse) response).StatusCode;
            }
        }
    }
}
