/*
 * Keeps the on/off state that method interceptors check, and passes their warnings and errors to a
 * boot logger that can be replaced. Two volatile flags are combined by isDisabled, so either one
 * alone turns the delegator off. Output goes to a private console logger until setLogger supplies
 * another. All instances share one static interceptor measurer.
 */
using System;
using AlviRel.Coordinator;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.utils;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles;
using Console = System.Console;
using Exception = System.Exception;
using String = System.String;
namespace com.alvirel.ee.agent.appagent.kernel.bootimpl
{
	public class BaseMethodInterceptorDelegatorImpl : IBaseMethodInterceptorDelegator
	{
		/// <summary>
		/// Set only through setAgentDisabled, while enable and disable touch only the disabled
		/// flag, so enable cannot undo an agent-wide disable.
		/// </summary>
		protected internal volatile bool agentDisabled = false;
		protected internal volatile bool disabled  = false;
		protected internal volatile bool usePrivilegedAction = false;

		protected internal static volatile IInterceptorMeasurer interceptorMeasurer;

		private IAgentBootLogger log;

		public BaseMethodInterceptorDelegatorImpl ()
		{
			log = new ConsoleBootLogger();
		}

		public virtual bool isDisabled ()
		{
			if (this.disabled || this.agentDisabled) return true;
			return false;
		}

		/* (non-Javadoc)
     	* @see IBaseMethodInterceptorDelegator#disable()
     	*/

		public virtual void disable ()
		{
			this.disabled = true;
		}

		/* (non-Javadoc)
     	* @see IBaseMethodInterceptorDelegator#enable()
     	*/

		public virtual void enable ()
		{
			this.disabled = false;
		}

		/* (non-Javadoc)
		 * @see com.alvirel.ee.agent.appagent.entrypoint.bciengine.IBaseMethodInterceptorDelegator#setAgentDisabled(boolean)
		 */

		public virtual void setAgentDisabled (bool value)
		{
			this.agentDisabled = value;
		}

		/// <summary>
		/// If the logger throws, the same call is made once more, and a second throw reaches the
		/// caller.
		/// </summary>
		public void safeWarn (String msg, Exception t)
		{
			try
			{
				log.warn(msg, t);
			}
			catch (Exception)
			{
				log.warn(msg, t);
			}
		}

		public void setUsePrivilegedAction (bool usePrivilegedAction)
		{
			this.usePrivilegedAction = usePrivilegedAction;
		}

		/// <summary>
		/// The first attempt logs only the exception's string form; if that throws, the retry also
		/// passes the exception itself to the logger.
		/// </summary>
		public void safeError (Exception t)
		{
			try
			{
				log.warn("BCI Engine Error encountered: " + t);
			}
			catch (Exception)
			{
				log.warn("BCI Engine Error encountered: " + t, t);
			}
		}

		public void setLogger (IAgentBootLogger newLogger)
		{
			log = newLogger;
		}

		/// <summary>
		/// Once the field is non-null, later calls leave it unchanged and return false, so the
		/// first non-null measurer is kept; passing null while the field is unset returns true but
		/// leaves it unset.
		/// </summary>
		public static bool setInterceptorMeasurer (IInterceptorMeasurer interceptorMeasurer)
		{
			if (BaseMethodInterceptorDelegatorImpl.interceptorMeasurer == null)
			{
				BaseMethodInterceptorDelegatorImpl.interceptorMeasurer = interceptorMeasurer;
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Writes each message as a line to standard output; the two-argument warn also hands a
		/// non-null exception to ij.vv.
		/// </summary>
		private class ConsoleBootLogger : IAgentBootLogger
		{
			public virtual void warn(string message, System.Exception exception)
			{
				System.Console.WriteLine(message);
				if (exception!=null)
				{
					com.alvirel.ee.agent.appagent.utils.ij.vv(exception);
				}
			}
			public virtual void warn(string message)
			{
				System.Console.WriteLine(message);
			}
		}
	}
}
