/*
 * Exception that carries a message and also holds a second exception for callers to read.
 */
namespace AlviRel.Agent {
    using System;

    internal class TerminateMethodExecutionException : Exception {
        public Exception CustomerException { get; }

        public TerminateMethodExecutionException(string message, Exception customerException)
            : base(message) {
            // The second exception is kept only in this property; the base exception gets no
            // InnerException.
            CustomerException = customerException;
        }
    }
}
