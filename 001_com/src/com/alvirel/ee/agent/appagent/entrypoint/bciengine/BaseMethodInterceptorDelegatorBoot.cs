/*
 * Forwards disable-state queries and changes to one registered delegator, held in a static field
 * that each register call replaces. Every forwarder returns at once when nothing is registered;
 * otherwise it calls the delegator inside a try block. Any exception is printed through
 * StackOperations, and a failure while printing is itself caught, so no exception leaves these
 * methods.
 */
using System;
using com.alvirel.ee.agent.appagent.utils;

namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
    public abstract class BaseMethodInterceptorDelegatorBoot
    {
        protected internal static IBaseMethodInterceptorDelegator registeredInterceptorDelegator;

        public static void register(IBaseMethodInterceptorDelegator registeredInterceptorDelegator)
        {
            BaseMethodInterceptorDelegatorBoot.registeredInterceptorDelegator = registeredInterceptorDelegator;
        }

        public static bool isDisabled()
        {
            // With no delegator registered, interception counts as disabled.
            if (registeredInterceptorDelegator == null)
            {
                return true;
            }
            try
            {
                return registeredInterceptorDelegator.isDisabled();
            }
            catch (Exception t)
            {
                // The nested try stops a failure in stack printing from escaping to the caller.
                try
                {
                    StackOperations.printStackTrace(t);
                }
                catch (Exception)
                {
                    // swallow
                }
                // If the delegator throws, the check answers false (not disabled). This is the
                // opposite of the unregistered case above, which answers true.
                return false;
            }
        }

        public static void disable()
        {
            if (registeredInterceptorDelegator == null)
            {
                return;
            }
            try
            {
                registeredInterceptorDelegator.disable();
            }
            catch (Exception t)
            {
                try
                {
                    StackOperations.printStackTrace(t);
                }
                catch (Exception)
                {
                    // swallow
                }
            }
        }

        public static void enable()
        {
            if (registeredInterceptorDelegator == null)
            {
                return;
            }
            try
            {
                registeredInterceptorDelegator.enable();
            }
            catch (Exception t)
            {
                try
                {
                    StackOperations.printStackTrace(t);
                }
                catch (Exception)
                {
                    // swallow
                }
            }
        }

        public static void setAgentDisabled(bool value)
        {
            // Without a delegator the value is dropped; it is not kept for a delegator registered
            // later.
            if (registeredInterceptorDelegator == null)
            {
                return;
            }
            try
            {
                registeredInterceptorDelegator.setAgentDisabled(value);
            }
            catch (Exception t)
            {
                try
                {
                    StackOperations.printStackTrace(t);
                }
                catch (Exception)
                {
                    // swallow
                }
            }
        }
    }
}
