using System;
using System.IO;
using System.Net;
using System.Text;

namespace ControllerStub
{
    /// <summary>
    /// What a client sent: method, path, query, the decoded Basic credentials and the body (as
    /// bytes, and read as UTF-8 text).
    /// </summary>
    public sealed class ReceivedRequest
    {
        public string Method { get; private set; }
        public string Path { get; private set; }
        public string Query { get; private set; }
        public string User { get; private set; }
        public string Password { get; private set; }
        public string Body { get; private set; }
        public byte[] RawBody { get; private set; }

        internal static ReceivedRequest From(HttpListenerRequest request)
        {
            var received = new ReceivedRequest
            {
                Method = request.HttpMethod,
                Path = request.Url.AbsolutePath,
                Query = request.Url.Query,
            };

            string authorization = request.Headers["Authorization"];
            if (authorization != null && authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                string credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim()));
                int colon = credentials.IndexOf(':');
                received.User = colon < 0 ? credentials : credentials.Substring(0, colon);
                received.Password = colon < 0 ? string.Empty : credentials.Substring(colon + 1);
            }

            using (var body = new MemoryStream())
            {
                request.InputStream.CopyTo(body);
                received.RawBody = body.ToArray();
            }
            received.Body = Encoding.UTF8.GetString(received.RawBody);
            return received;
        }
    }
}
