/*
 * Service exception for start failures, with an optional inner exception; a catch of
 * ServiceException also catches it.
 */
using System;

namespace com.alvirel.ee.agent.appagent.kernel.spi.exception
{
    public class ServiceStartException : ServiceException
    {
        public ServiceStartException(string message) : base(message)
        {
        }

        public ServiceStartException(string message, Exception e) : base(message, e)
        {
        }
    }
}
