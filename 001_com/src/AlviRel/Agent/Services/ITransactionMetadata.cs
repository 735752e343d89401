/*
 * Transaction metadata: an optional business transaction ID, a name, a request GUID and a thread
 * name, plus a stack trace taken on request.
 */
using System.Collections.Generic;

namespace AlviRel.Agent.Services
{
    public interface ITransactionMetadata : IMetadata
    {
        long? BusinessTransactionId { get; }
        string RequestGuid { get; }
        string ThreadName { get; }
        string BusinessTransactionName { get; }

        IEnumerable<string> ExtractStackTrace();
    }
}
