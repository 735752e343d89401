namespace ControllerStub
{
    /// <summary>
    /// The status, content type and body (text, or bytes) a handler answers with.
    /// </summary>
    public sealed class StubResponse
    {
        public StubResponse(int status, string body, string contentType = "text/plain; charset=utf-8")
        {
            Status = status;
            Body = body;
            ContentType = contentType;
        }

        public StubResponse(int status, byte[] bytes, string contentType)
        {
            Status = status;
            Bytes = bytes;
            ContentType = contentType;
        }

        public int Status { get; private set; }
        public byte[] Bytes { get; private set; }
        public string Body { get; private set; }
        public string ContentType { get; private set; }
    }
}
