/*
 * Extends the exit point rule context with exit call accessors that keep nothing: the setters,
 * clearCache and preLoadReferencedClasses have empty bodies, and both getters return null whatever
 * was set.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
	public class TurboExitPointRuleContext : ExitPointRuleContext
	{
		/// <summary>
		/// Passes the id and type straight to the base context; no other state is added.
		/// </summary>
		public TurboExitPointRuleContext(long exitPointID, string exitPointType) : base(exitPointID, exitPointType)
		{
		}

		public virtual void setExitCall(CurrentExitCall currentExitCall)
		{
		}

		public virtual CurrentExitCall getExitCall()
		{
			return null;
		}

		public virtual SnapshotExitCall getSnapshotExitCall()
		{
			return null;
		}

		public virtual void setSnapshotExitCall(SnapshotExitCall snapshotExitCall)
		{
		}

		public virtual void clearCache()
		{
		}

		internal virtual void preLoadReferencedClasses()
		{
		}
	}
}
