/*
 * Adapts the byte-based ARESTCommunicator to strings: request bodies are UTF-8 encoded, with an
 * empty string producing a GET, and the reply body is read in full as UTF-8 into Response.
 */
using System.IO;
using System.Text;

namespace AlviRel.Agent.Galvovo.ControllerCommunication
{
    internal class RESTstringCommunicator : ARESTCommunicator
    {
        public RESTstringCommunicator(string account, string key)
            : base(account, key)
        {
        }

        public string Response { get; private set; }

        public void Send(string data, string url)
        {
            var dataBytes = Encoding.UTF8.GetBytes(data);

            base.Send(dataBytes, url);
        }

        public void Send(string data, string url, string proxyAddress, int proxyPort)
        {
            var dataBytes = Encoding.UTF8.GetBytes(data);

            base.Send(dataBytes, url, proxyAddress, proxyPort);
        }

        public override void ProcessResponse(Stream resp)
        {
            // Runs inside the base Send while the response is open; the base disposes the stream
            // afterwards.
            var sr = new StreamReader(resp, Encoding.UTF8);
            Response = sr.ReadToEnd();
        }
    }
}
