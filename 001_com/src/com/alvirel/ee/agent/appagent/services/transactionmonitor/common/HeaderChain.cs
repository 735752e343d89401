/*
 * Carries the request header chains for one transaction as plain mutable fields: the root, the
 * from- and to-component chains, the exit type and subtype chains, the out-of-process thread
 * chain, the from-component ID list and a snapshot flag. Most string getters pass their value
 * through getEmptyIfNull, so callers get "" rather than null, but getRoot and getFromCompIds
 * return the stored value as it is. No locking is done, so callers must order writes to a shared
 * instance.
 */
using AlviRel.Log;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Header chain is used to pass around request header information. </summary>
	public class HeaderChain
	{
		private static ILogger logger = new LazyLogger("com.alvirel.tm.HeaderChain");
		private string root;

		private string fromCompChain;

		private string toCompChain;

		private string exitTypeCallChain;

		private string exitSubTypeCallChain;

		private bool snapshotEnabledSet = false;

		private IList<string> fromCompIds;

		private string threadCallChainForOutOfProcess;

		public virtual string getRoot()
		{
			return this.root;
		}

		public virtual void setRoot(string root)
		{
			this.root = root;
            // Besides storing the value, logs the whole chain through ToString when debug logging
            // is on, printing the literal "null" for a null root.
            if (logger.IsDebugEnabled)
			{
                logger.Debug($"root value for HeaderChain {ToString()} is set to {((root != null) ? root : "null")}");
            }
		}

		/// <summary>
		/// Turns a null chain string into "", so the getters that use it never return null.
		/// </summary>
		private string getEmptyIfNull(string s)
		{
			return (s == null) ? "" : s;
		}

		public virtual string getFromCompChainString()
		{
			return this.getEmptyIfNull(this.fromCompChain);
		}

		/// <summary>
		/// Stores the ID list and its string form together, without checking one against the other;
		/// the list reference is kept, not copied.
		/// </summary>
		public virtual void setFromCompChain(IList<string> componentFromIDs, string fromCompChain)
		{
			this.fromCompIds = componentFromIDs;
			this.fromCompChain = fromCompChain;
		}

		public virtual string getToCompChain()
		{
			return this.getEmptyIfNull(this.toCompChain);
		}

		public virtual void setToCompChain(string toCompChain)
		{
			this.toCompChain = toCompChain;
		}

		public virtual string getExitSubTypeCallChain()
		{
			return this.getEmptyIfNull(this.exitSubTypeCallChain);
		}

		public virtual void setExitSubTypeCallChain(string exitSubTypeCallChain)
		{
			this.exitSubTypeCallChain = exitSubTypeCallChain;
		}

		public virtual string getExitTypeCallChain()
		{
			return this.getEmptyIfNull(this.exitTypeCallChain);
		}

		public virtual void setExitTypeCallChain(string exitType)
		{
			this.exitTypeCallChain = exitType;
		}

		public virtual bool isSnapshotEnabledSet()
		{
			return this.snapshotEnabledSet;
		}

		/// <summary>
		/// One-way flag: once set, nothing in this class can clear it.
		/// </summary>
		public virtual void setSnapshotEnabledSet()
		{
			this.snapshotEnabledSet = true;
		}

		public virtual IList<string> getFromCompIds()
		{
			return this.fromCompIds;
		}

		public override string ToString()
		{
			return "HeaderChain{" +
				"root='" + this.root + '\'' +
				", fromCompChain='" + this.fromCompChain + '\'' +
				", toCompChain='" + this.toCompChain + '\'' +
				", exitTypeCallChain='" + this.exitTypeCallChain + '\'' +
				", exitSubtypeCallChain='" + this.exitSubTypeCallChain + '\'' +
				", snapshotEnabledSet=" + this.snapshotEnabledSet +
				", fromCompIds=" + this.fromCompIds +
				", threadCallChainForOutOfProcess='" + this.threadCallChainForOutOfProcess + '\'' +
				'}';
		}

		public virtual string getThreadCallChainForOutOfProcess()
		{
			return this.getEmptyIfNull(this.threadCallChainForOutOfProcess);
		}

		public virtual void setThreadCallChainForOutOfProcess(string threadCallChainForOutOfProcess)
		{
			this.threadCallChainForOutOfProcess = threadCallChainForOutOfProcess;
		}
	}
}
