/*
 * Defines the kernel's base exception, carrying a message and, optionally, the underlying
 * exception as its inner exception.
 */
using System;

namespace com.alvirel.ee.agent.appagent.kernel.spi.exception
{
    public class KernelException : Exception
    {
        public KernelException(string message) : base(message)
        {
        }

        public KernelException(string message, Exception e) : base(message, e)
        {
        }
    }
}
