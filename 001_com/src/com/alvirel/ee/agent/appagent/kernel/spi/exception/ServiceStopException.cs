/*
 * Service exception for stop failures, with an optional inner exception; a catch of
 * ServiceException also catches it.
 */
using System;

namespace com.alvirel.ee.agent.appagent.kernel.spi.exception
{
    public class ServiceStopException : ServiceException
    {
        public ServiceStopException(string message) : base(message)
        {
        }

        public ServiceStopException(string message, Exception e) : base(message, e)
        {
        }
    }
}
