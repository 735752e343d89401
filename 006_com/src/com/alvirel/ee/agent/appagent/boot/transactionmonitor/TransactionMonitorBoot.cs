/*
 * Lazily creates one shared instance that hands out the current transaction by asking a second
 * monitor, which is registered later through setNonBootTransactionMonitor. Until that monitor is
 * set, or when it returns an object that is not an IBootTransactionContext,
 * getBootCurrentTransaction returns null.
 */
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.boot.transactionmonitor
{
	public class TransactionMonitorBoot : INonBootTransactionMonitor
	{
        static TransactionMonitorBoot()
        {
            CONSTANT1 = ("-");
            CONSTANT2 = ("Boot");
            CONSTANT3 = ("File");
            CONSTANT4 = ("not found.");
            CONSTANT5 = ("Collection");
            CONSTANT6 = ("offsets");
            CONSTANT7 = ("");
        }

		public static string CONSTANT1;

		public static string CONSTANT2;

		public static string CONSTANT3;

		public static string CONSTANT4;

		public static string CONSTANT5;

		public static string CONSTANT6;

		public static string CONSTANT7;

		private static volatile TransactionMonitorBoot instance = null;

		private INonBootTransactionMonitor nonBootTransactionMonitor = null;

		public static TransactionMonitorBoot getInstance()
		{
			// The first check takes no lock. Only while the instance is still null does the call
			// enter the synchronized createInstance, which checks again so that threads racing on
			// first use end up sharing a single object.
			if (instance == null)
			{
				TransactionMonitorBoot.createInstance();
			}
			return TransactionMonitorBoot.instance;
		}

		/// <summary>
		/// On a static method, Synchronized locks on the type itself, so at most one thread at a
		/// time can run the creation check.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private static TransactionMonitorBoot createInstance()
		{
			if (TransactionMonitorBoot.instance == null)
			{
				TransactionMonitorBoot.instance = new TransactionMonitorBoot();
			}
			return TransactionMonitorBoot.instance;
		}

		private TransactionMonitorBoot()
		{
		}

		public virtual void setNonBootTransactionMonitor(INonBootTransactionMonitor nonBootTransactionMonitor)
		{
			this.nonBootTransactionMonitor = nonBootTransactionMonitor;
		}

		public virtual IBootTransactionContext getBootCurrentTransaction()
		{
			// With no monitor registered yet, the method falls through to null instead of failing.
			if (this.nonBootTransactionMonitor != null)
			{
				object result = this.nonBootTransactionMonitor.getBootCurrentTransaction();
				// `as` turns a result of any other type, or null, into null rather than throwing a
				// cast exception.
				return result as IBootTransactionContext;
			}
			return null;
		}
	}
}
