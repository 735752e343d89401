/*
 * Web request metadata: client and server addresses and ports, the request URL, and lookups that
 * return the values of a named header or parameter.
 */
using System.Collections.Generic;

namespace AlviRel.Agent.Services
{
    public interface IWebRequestMetadata : IMetadata
    {
        string ClientIpAddress { get; }
        int ClientPort { get; }
        string ServerIpAddress { get; }
        int ServerPort { get; }
        string RequestUrl { get; }

        IEnumerable<string> ExtractHttpHeaders(string headerName);

        IEnumerable<string> ExtractHttpParameters(string parameterName);
    }
}
