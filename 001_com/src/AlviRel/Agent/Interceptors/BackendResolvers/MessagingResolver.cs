/*
 * Describes an MSMQ exit call as a messaging backend. The queue is captured once in the
 * constructor, and the host, destination, destination type and vendor are derived from it, the
 * destination through MsmqReflector.
 */
using System.Messaging;
using System.Text.RegularExpressions;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    class MessagingResolver : JMSBackendResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MessagingResolver");
        /// <summary>
        /// Takes the text between the first colon and the next backslash of a format name, so
        /// "DIRECT=OS:server1\private$\orders" yields "server1".
        /// </summary>
        private static readonly Regex CompiledHostRegex = new Regex("^[^:]*:([^\\\\]*)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        private static bool _reportedNonMatchingRegEx;

        private readonly MessageQueue _messageQueue;

        public MessagingResolver(object invokedObject)
        {
            _messageQueue = invokedObject as MessageQueue;
        }

        private static string FindHostName(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }
            var match = CompiledHostRegex.Match(input);
            if (match.Groups.Count > 1)
            {
                return match.Groups[1].Value;
            }
            else
            {
                // The first failure logs at warn level; once the static flag is set, later
                // failures log only at trace level.
                Log.Log(_reportedNonMatchingRegEx ? LogLevel.Trace : LogLevel.Warn, $"Could not retrieve HostName from MessageQueue.FormatName: {input}");
                _reportedNonMatchingRegEx = true;
                return null;
            }
        }

        public override string GetHost(object invokedObject)
        {
            // A non-queue invoked object gives the fixed name MSMQ.Host, and a null parsed host
            // falls back to the queue's MachineName.
            return _messageQueue == null ? "MSMQ.Host" : FindHostName(_messageQueue.FormatName) ?? _messageQueue.MachineName;
        }

        public override string GetDestination(object invokedObject)
        {
            return MsmqReflector.CalculateDestination(_messageQueue);
        }

        public override string GetDestinationType(object invokedObject)
        {
            return "Queue";
        }

        public override string GetVendor(object invokedObject)
        {
            return "Microsoft";
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.MSMQ;
        }
    }
}
