/*
 * Kernel exception for start-up failures, with an optional inner exception; a catch of
 * KernelException also catches it.
 */
using System;

namespace com.alvirel.ee.agent.appagent.kernel.spi.exception
{
    public class KernelStartException : KernelException
    {
        public KernelStartException(string message) : base(message)
        {
        }

        public KernelStartException(string message, Exception e) : base(message, e)
        {
        }
    }
}
