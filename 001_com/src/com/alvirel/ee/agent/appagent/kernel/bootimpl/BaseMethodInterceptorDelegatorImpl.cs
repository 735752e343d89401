/*
 * Holds the enable/disable state that an interceptor delegator reports, a boot logger that can be
 * swapped, and a process-wide measurer that can be set only once. isDisabled combines a local
 * switch, driven by disable and enable, with an agent-wide flag set from outside. The flags are
 * volatile, so a write on one thread is seen by readers on other threads. The safe* methods route
 * messages through the current logger; if the logger itself throws, they fall back to printing the
 * passed exception's stack trace. The default logger writes to AgentOutput and supports only its
 * warn methods.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.utils;
using System;

namespace com.alvirel.ee.agent.appagent.kernel.bootimpl
{
    public class BaseMethodInterceptorDelegatorImpl : IBaseMethodInterceptorDelegator
    {
        protected internal volatile bool agentDisabled;
        protected internal volatile bool disabled;
        protected internal volatile bool usePrivilegedAction;
        protected internal static volatile IInterceptorMeasurer interceptorMeasurer;
        private IAgentBootLogger logger = new InternalConsoleAgentBootLogger();

        public virtual bool isDisabled()
        {
            // Either flag is enough to report disabled, and enable() clears only the local switch,
            // so an agent-wide disable stays in force until setAgentDisabled(false).
            return (disabled || agentDisabled);
        }

        public virtual void disable()
        {
            disabled = true;
        }

        public virtual void enable()
        {
            disabled = false;
        }

        public virtual void setAgentDisabled(bool value)
        {
            agentDisabled = value;
        }

        public void safeWarn(string msg, Exception t)
        {
            try
            {
                // If this throws, the catch prints t rather than the logger's own exception.
                logger.warn(msg, t);
            }
            catch (Exception)
            {
                StackOperations.printStackTrace(t);
            }
        }

        public void setUsePrivilegedAction(bool usePrivilegedAction)
        {
            this.usePrivilegedAction = usePrivilegedAction;
        }

        /// <summary>
        /// Only t's ToString text reaches the logger, through the one-argument warn, so the stack
        /// trace is logged only in the fallback path.
        /// </summary>
        public void safeError(Exception t)
        {
            try
            {
                logger.warn("Exception caught: " + t.ToString());
            }
            catch (Exception)
            {
                StackOperations.printStackTrace(t);
            }
        }

        /// <summary>
        /// The value is not checked; with null, every later safe* call throws inside its try and
        /// ends in the stack-trace fallback.
        /// </summary>
        public void setLogger(IAgentBootLogger newLogger)
        {
            logger = newLogger;
        }

        /// <summary>
        /// The first call that finds the field null stores its argument and returns true, and later
        /// calls return false. Passing null while the field is unset also returns true and leaves
        /// it unset.
        /// </summary>
        public static bool setInterceptorMeasurer(IInterceptorMeasurer interceptorMeasurer)
        {
            if (BaseMethodInterceptorDelegatorImpl.interceptorMeasurer == null)
            {
                BaseMethodInterceptorDelegatorImpl.interceptorMeasurer = interceptorMeasurer;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Console fallback used until setLogger replaces it; info and debugParams throw
        /// NotSupportedException, and the delegator calls only warn.
        /// </summary>
        private class InternalConsoleAgentBootLogger : IAgentBootLogger
        {
            public virtual void warn(string msg, Exception t)
            {
                AgentOutput.WriteLine(msg);
                if (t != null)
                {
                    StackOperations.printStackTrace(t);
                }
            }

            public virtual void warn(string msg)
            {
                AgentOutput.WriteLine(msg);
            }

            public virtual void info(object o)
            {
                throw new NotSupportedException();
            }

            public virtual void debugParams(string msg, params object[] objects)
            {
                throw new NotSupportedException();
            }
        }
    }
}
