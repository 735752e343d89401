/*
 * Static front that forwards each call to one registered IBaseMethodInterceptorDelegator. Before
 * register is called, every operation does nothing and isDisabled reports true. Each forwarded
 * call catches any exception and passes it to AgentErrorHandler.handle. Anything the handler
 * itself throws is swallowed, so callers never receive an exception from these methods. Calling
 * register again replaces the earlier delegator, and registering null returns the front to its
 * unregistered behaviour.
 */
using System;
using com.alvirel.ee.agent.appagent.utils;

namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
	public abstract class BaseMethodInterceptorDelegatorBoot
	{
		/// <summary>
		/// This is the single target of every method below. It is read without locking on each
		/// call.
		/// </summary>
		private static IBaseMethodInterceptorDelegator delegator;

		public static void register(IBaseMethodInterceptorDelegator registeredInterceptorDelegator)
		{
			delegator = registeredInterceptorDelegator;
		}

		public static bool isDisabled()
		{
			// The two fallbacks differ: with no delegator the answer is true, but when the
			// delegator throws the answer is false.
			if (delegator == null)
			{
				return true;
			}
			bool result;
			try
			{
				result = delegator.isDisabled();
			}
			catch (Exception exception)
			{
				// The nested try keeps a failing error handler from letting an exception escape
				// this method.
				try
				{
					AgentErrorHandler.handle(exception);
				}
				catch (Exception)
				{
				}
				result = false;
			}
			return result;
		}

		public static void disable()
		{
			if (delegator == null)
			{
				return;
			}
			try
			{
				delegator.disable();
			}
			catch (Exception exception)
			{
				try
				{
					AgentErrorHandler.handle(exception);
				}
				catch (Exception)
				{
				}
			}
		}

		public static void enable()
		{
			if (delegator == null)
			{
				return;
			}
			try
			{
				delegator.enable();
			}
			catch (Exception exception)
			{
				try
				{
					AgentErrorHandler.handle(exception);
				}
				catch (Exception)
				{
				}
			}
		}

		public static void setAgentDisabled(bool value)
		{
			if (delegator == null)
			{
				return;
			}
			try
			{
				delegator.setAgentDisabled(value);
			}
			catch (Exception exception)
			{
				try
				{
					AgentErrorHandler.handle(exception);
				}
				catch (Exception)
				{
				}
			}
		}

		public static void safeWarn(string msg, Exception t)
		{
			if (delegator == null)
			{
				return;
			}
			try
			{
				delegator.safeWarn(msg, t);
			}
			catch (Exception)
			{
				// If the delegator's warning call fails, the error handler receives the caller's
				// exception t, not the exception that was just caught.
				try
				{
					AgentErrorHandler.handle(t);
				}
				catch (Exception)
				{
				}
			}
		}

		public static void setUsePrivilegedAction(bool usePrivilegedAction)
		{
			if (delegator == null)
			{
				return;
			}
			try
			{
				delegator.setUsePrivilegedAction(usePrivilegedAction);
			}
			catch (Exception exception)
			{
				try
				{
					AgentErrorHandler.handle(exception);
				}
				catch (Exception)
				{
				}
			}
		}

		public static void safeError(Exception t)
		{
			if (delegator == null)
			{
				return;
			}
			try
			{
				delegator.safeError(t);
			}
			catch (Exception)
			{
				// As in safeWarn, a failure here hands the caller's exception t to the error
				// handler.
				try
				{
					AgentErrorHandler.handle(t);
				}
				catch (Exception)
				{
				}
			}
		}

		public static void setLogger(IAgentBootLogger newLogger)
		{
			if (delegator == null)
			{
				return;
			}
			try
			{
				delegator.setLogger(newLogger);
			}
			catch (Exception exception)
			{
				try
				{
					AgentErrorHandler.handle(exception);
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
