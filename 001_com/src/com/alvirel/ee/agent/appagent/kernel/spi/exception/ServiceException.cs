/*
 * Base exception for service failures, separate from KernelException, carrying a message and an
 * optional inner cause.
 */
using System;

namespace com.alvirel.ee.agent.appagent.kernel.spi.exception
{
    public class ServiceException : Exception
    {
        public ServiceException(string message) : base(message)
        {
        }


        public ServiceException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
