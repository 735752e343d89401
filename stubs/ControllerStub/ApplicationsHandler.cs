namespace ControllerStub
{
    /// <summary>
    /// /controller/rest/applications: the applications of the account the caller signs in to.
    /// </summary>
    internal sealed class ApplicationsHandler
    {
        private readonly ControllerServer _server;

        public ApplicationsHandler(ControllerServer server)
        {
            _server = server;
        }

        /// <summary>
        /// GET: 401 unless the Basic credentials match; else the account's applications, of which
        /// the stand-in has none yet.
        /// </summary>
        public StubResponse List(ReceivedRequest request)
        {
            if (!_server.IsAuthorized(request))
            {
                return new StubResponse(401, "Unauthorized");
            }
            return new StubResponse(200, "<applications></applications>", "application/xml; charset=utf-8");
        }
    }
}
