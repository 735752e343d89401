/*
 * Captures the current business transaction's identity at construction. The transaction monitor
 * supplies the active transaction context, and the thread name, request GUID, id and internal name
 * are copied from it into read-only properties. Later changes to the transaction are therefore not
 * reflected. ExtractStackTrace is separate and reads the calling thread's stack each time it is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;

namespace AlviRel.Agent.Services.Metadata
{
    /// <summary>
    /// The business transaction running on the current thread when this object is made; the
    /// transaction values are null when there is none.
    /// </summary>
    public class TransactionMetadata : ITransactionMetadata
    {
        public TransactionMetadata(ITransactionMonitor transactionMonitor)
        {
            if (transactionMonitor == null)
                throw new ArgumentNullException(nameof(transactionMonitor));

            var transactionContext = transactionMonitor.getCurrentTransaction();
            // The transaction's owner thread is named instead of the calling thread when there is
            // a transaction. With no transaction, the current thread's name is used, and either
            // name may be null.
            ThreadName = (transactionContext?.getOwnerThread() ?? Thread.CurrentThread).Name;
            if (transactionContext == null)
            {
                return;
            }

            RequestGuid = transactionContext.getRequestGUID();
            // A context without a transaction keeps the GUID but leaves the id and name null.
            var transaction = transactionContext.getTransaction();
            if (transaction != null)
            {
                BusinessTransactionId = transaction.getId();
                BusinessTransactionName = transaction.getInternalName();
            }
        }

        public long? BusinessTransactionId { get; }

        public string RequestGuid { get; }

        public string ThreadName { get; }

        public string BusinessTransactionName { get; }

        /// <summary>
        /// The frames of the calling thread, innermost first, as "Type.Method".
        /// </summary>
        public IEnumerable<string> ExtractStackTrace()
        {
            // Skipping one frame leaves out ExtractStackTrace itself, and false skips file and
            // line lookup. A null frame array becomes an empty one.
            var frames = new StackTrace(1, false).GetFrames() ?? new StackFrame[0];
            return frames.Select(frame => frame.GetMethod())
                .Where(method => method != null)
                .Select(method => $"{method.DeclaringType?.FullName}.{method.Name}")
                .ToList();
        }
    }
}
