using System;

namespace AlviRel.Agent.Services.SecureApp
{
    /// <summary>
    /// Groups the errors raised when communicating with the event logging service.
    /// </summary>
    class CaldenexCommunicatorExceptions
    {
        // EventPayload could not be parsed
        internal class PayloadParsingException : Exception
        {
            public PayloadParsingException(String message) : base(message)
            {
            }
        }

        // EventPayload size exceeding the configured limit
        internal class PayloadSizeExceededException : Exception
        {
            public PayloadSizeExceededException(String message) : base(message)
            {
            }
        }

        // error indicating the payload needs to be retried 
        internal class RetryableCommunicationError : Exception
        {
            public RetryableCommunicationError(String message) : base(message)
            {
            }
        }

        // authentication with the Logging Service has failed
        internal class AuthenticationException : Exception
        {
            public AuthenticationException(String message) : base(message)
            {
            }
        }
    }

}
