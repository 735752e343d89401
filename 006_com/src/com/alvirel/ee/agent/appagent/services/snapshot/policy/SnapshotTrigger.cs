/*
 * Carries one snapshot decision: whether to take it, a detail text, and optionally the policy, the
 * eligibility evaluator and a diagnostic session id. Each constructor fills a subset and the
 * fields it leaves out stay false or null, so callers must expect null from getSnapshotPolicy,
 * getEligibilityEvaluator and getDiagnosticSessionID. Only the flag, the detail and the policy can
 * change after construction.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	public class SnapshotTrigger
	{
		private SnapshotPolicy? snapshotPolicy;
		private bool triggerSnapshot;
		private string detail;
		private com.alvirel.ee.agent.appagent.services.snapshot.policy.ISnapshotEligibility snapshotEligibility;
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

		public SnapshotTrigger(bool triggerSnapshot, string detail, com.alvirel.ee.agent.appagent.services.snapshot.policy.ISnapshotEligibility snapshotEligibility)
		{
			this.triggerSnapshot = triggerSnapshot;
			this.detail = detail;
			this.snapshotEligibility = snapshotEligibility;
		}

		/// <summary>
		/// The only constructor that sets the policy; the others leave it null until
		/// setSnapshotPolicy is called.
		/// </summary>
		public SnapshotTrigger(bool triggerSnapshot, string detail, SnapshotPolicy? snapshotPolicy, com.alvirel.ee.agent.appagent.services.snapshot.policy.ISnapshotEligibility snapshotEligibility, string diagnosticSessionID)
		{
			this.triggerSnapshot = triggerSnapshot;
			this.detail = detail;
			this.snapshotPolicy = snapshotPolicy;
			this.snapshotEligibility = snapshotEligibility;
			this.diagnosticSessionID = diagnosticSessionID;
		}

		/// <summary>
		/// Shared default built by the empty constructor, so it reports no snapshot and every other
		/// field is null.
		/// </summary>
		public static SnapshotTrigger EMPTY_TRIGGER = new SnapshotTrigger();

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

		public virtual com.alvirel.ee.agent.appagent.services.snapshot.policy.ISnapshotEligibility getEligibilityEvaluator()
		{
			return snapshotEligibility;
		}

		public virtual SnapshotPolicy? getSnapshotPolicy()
		{
			return snapshotPolicy;
		}

		public virtual void setSnapshotPolicy(SnapshotPolicy? snapshotPolicy)
		{
			this.snapshotPolicy = snapshotPolicy;
		}

		public virtual string getDiagnosticSessionID()
		{
			return diagnosticSessionID;
		}

		/// <summary>
		/// With the flag set, the text is a fixed prefix plus detail, and a null detail adds
		/// nothing; otherwise it is a fixed text that ignores detail.
		/// </summary>
		public override string ToString()
		{
			if (this.triggerSnapshot)
			{
				return AlviRel.Coordinator.CoordinatorService.uf.d(4, 1880731371, null) + this.detail;
			}
			else
			{
				return com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(2, 847563876, typeof(com.ralbevel.ee.dto.pb.MemoryConfiguration), 'Ò');
			}
		}
	}

}
