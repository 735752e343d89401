/*
 * Decides whether an interceptor exception deserves error-level logging, and says no only for a
 * ThreadAbortException.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.boot
{
    public class InterceptorExceptionLogging
    {
        /// <summary>
        /// Looked up by name once, at type initialization; the check compares exact types.
        /// </summary>
        private static readonly Type typeThreadAbortException =
            Type.GetType("System.Threading.ThreadAbortException");

        public static bool LogAtErrorLevel(Exception e)
        {
            //don't log at error. drowns important exceptions
            if (e.GetType() == typeThreadAbortException)
                return false;

            return true;
        }
    }
}
