using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace ControllerStub
{
    /// <summary>
    /// The HTTP server of the controller stand-in: one handler per route, and every request kept
    /// in Received for tests to read back.
    /// </summary>
    public sealed class ControllerServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Func<ReceivedRequest, StubResponse>> _routes =
            new Dictionary<string, Func<ReceivedRequest, StubResponse>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<ReceivedRequest> _received = new List<ReceivedRequest>();
        private readonly Thread _thread;

        public ControllerServer(int port, string account, string accessKey)
        {
            Account = account;
            AccessKey = accessKey;

            var applications = new ApplicationsHandler(this);
            Map("GET", "/controller/rest/applications", applications.List);

            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "ControllerStub" };
            _thread.Start();
        }

        public string Account { get; private set; }

        public string AccessKey { get; private set; }

        /// <summary>
        /// A copy of the requests received so far, oldest first.
        /// </summary>
        public IList<ReceivedRequest> Received
        {
            get
            {
                lock (_received)
                {
                    return _received.ToArray();
                }
            }
        }

        /// <summary>
        /// True when the request's Basic credentials are "ralbevel-agent@&lt;account&gt;:&lt;key&gt;".
        /// </summary>
        public bool IsAuthorized(ReceivedRequest request)
        {
            return request.User == "ralbevel-agent@" + Account && request.Password == AccessKey;
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Map(string method, string path, Func<ReceivedRequest, StubResponse> handler)
        {
            _routes[method + " " + path] = handler;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            StubResponse response;
            try
            {
                var request = ReceivedRequest.From(context.Request);
                lock (_received)
                {
                    _received.Add(request);
                }

                Func<ReceivedRequest, StubResponse> handler;
                response = _routes.TryGetValue(request.Method + " " + request.Path, out handler)
                    ? handler(request)
                    : new StubResponse(404, "No such route: " + request.Method + " " + request.Path);
            }
            catch (Exception e)
            {
                response = new StubResponse(500, e.ToString());
            }

            byte[] body = Encoding.UTF8.GetBytes(response.Body ?? string.Empty);
            context.Response.StatusCode = response.Status;
            context.Response.ContentType = response.ContentType;
            context.Response.ContentLength64 = body.Length;
            using (Stream output = context.Response.OutputStream)
            {
                output.Write(body, 0, body.Length);
            }
        }
    }
}
