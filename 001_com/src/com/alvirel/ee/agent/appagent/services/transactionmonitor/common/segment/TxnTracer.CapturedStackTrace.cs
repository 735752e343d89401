using System;
using System.Diagnostics;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;

public partial class TxnTracer
{
    /// <summary>
    /// The stack of the thread at the moment an operation happened, kept to be logged later; it is
    /// never thrown.
    /// </summary>
    internal sealed class CapturedStackTrace : Exception
    {
        private readonly string stackTrace;

        internal CapturedStackTrace(Action? operation, string threadName)
            : base("Operation " + operation + " on thread " + threadName)
        {
            stackTrace = new StackTrace(2, false).ToString();
        }

        public override string StackTrace => stackTrace;

        public override string ToString()
        {
            return Message + Environment.NewLine + stackTrace;
        }
    }
}
