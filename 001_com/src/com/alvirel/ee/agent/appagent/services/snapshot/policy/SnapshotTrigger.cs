/*
 * Carries the outcome of a snapshot policy check: whether a snapshot should be taken and a
 * readable detail, plus an optional policy, eligibility evaluator and diagnostic session id that
 * different constructors fill in. Policies such as the forced and time sampling ones return either
 * a new instance or the shared EMPTY_TRIGGER to mean no snapshot.
 */
using System;
namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	using SnapshotPolicy = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotPolicy;
	public class SnapshotTrigger
	{
		/// <summary>
		/// One instance with triggerSnapshot false and every other field null or unset, returned by
		/// many callers; because it is shared and has setters, changing it changes what every later
		/// holder of EMPTY_TRIGGER sees.
		/// </summary>
		public static SnapshotTrigger EMPTY_TRIGGER = new SnapshotTrigger();
		private bool triggerSnapshot;
		private string detail;
		private Nullable<SnapshotPolicy> snapshotPolicy;
		private ISnapshotEligibility snapshotEligibility;
		private string diagnosticSessionID;

		public SnapshotTrigger()
		{
		}

		public SnapshotTrigger(bool triggerSnapshot, string detail)
		{
			this.triggerSnapshot = triggerSnapshot;
			this.detail = detail;
		}

		public SnapshotTrigger(bool triggerSnapshot, string detail, string diagnosticSessionID)
		{
			this.triggerSnapshot = triggerSnapshot;
			this.detail = detail;
			this.diagnosticSessionID = diagnosticSessionID;
		}

		public SnapshotTrigger(bool triggerSnapshot, string detail, ISnapshotEligibility snapshotEligibility)
		{
			this.triggerSnapshot = triggerSnapshot;
			this.detail = detail;
			this.snapshotEligibility = snapshotEligibility;
		}

		public SnapshotTrigger(bool triggerSnapshot, string detail, Nullable<SnapshotPolicy> snapshotPolicy, ISnapshotEligibility snapshotEligibility, string diagnosticSessionID)
		{
			this.triggerSnapshot = triggerSnapshot;
			this.detail = detail;
			this.snapshotPolicy = snapshotPolicy;
			this.snapshotEligibility = snapshotEligibility;
			this.diagnosticSessionID = diagnosticSessionID;
		}

		public virtual bool isTriggerSnapshot()
		{
			return triggerSnapshot;
		}

		public virtual void setTriggerSnapshot(bool triggerSnapshot)
		{
			this.triggerSnapshot = triggerSnapshot;
		}

		public virtual string getDetail()
		{
			return detail;
		}

		public virtual void setDetail(string detail)
		{
			this.detail = detail;
		}

		/// <summary>
		/// Null unless one of the constructors taking an ISnapshotEligibility was used.
		/// </summary>
		public virtual ISnapshotEligibility getEligibilityEvaluator()
		{
			return snapshotEligibility;
		}

		public virtual Nullable<SnapshotPolicy> getSnapshotPolicy()
		{
			return snapshotPolicy;
		}

		public virtual void setSnapshotPolicy(Nullable<SnapshotPolicy> snapshotPolicy)
		{
			this.snapshotPolicy = snapshotPolicy;
		}

		public virtual string getDiagnosticSessionID()
		{
			return diagnosticSessionID;
		}

		/// <summary>
		/// The detail follows the prefix after a space, so the forced trigger prints "Snapshot
		/// Triggered Forced Snapshot"; detail is ignored when no snapshot is triggered.
		/// </summary>
		public override string ToString()
		{
			if (triggerSnapshot)
			{
				return "Snapshot Triggered " + detail;
			}

			return "Snapshot not triggered";
		}
	}
}
