/*
 * Tracks one exit-call target. It holds a component id fixed at construction, whether that id is
 * an application id, a timestamp kept in a holder object created in the constructor, and a flag
 * saying whether re-resolution was already reported.
 */
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.thread;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	public class ExitTracker
	{
		internal sealed class MethodDefinitionMatch
		{
			internal POJOMethodDefinition[] methodDefinitions;
			internal bool matched;
			internal POJOMethodDefinition methodDefinition;
		}
		private DeadlockDetector.o timestampHolder = new DeadlockDetector.o();
		private ADLong componentId;
		/// <summary>
		/// Both flags are volatile, so a write on one thread is seen by reads on other threads
		/// without locking. The setter is a plain write, not a compare-and-set.
		/// </summary>
		private volatile bool alreadyNotifiedOfReResolution;
		private volatile bool componentIdIsAnAppId;
		public ExitTracker(ADLong componentId, bool componentIdIsAnAppId)
		{
			// setTimestamp and getTimestamp both delegate to this holder, so it must exist before
			// either is called.
			this.timestampHolder.w = (com.alvirel.ee.util.spi.cg)((object)(new com.alvirel.ee.util.csspecific.atomic.da()));
			this.componentId = componentId;
			this.componentIdIsAnAppId = componentIdIsAnAppId;
		}
		public virtual ADLong getComponentId
		(
		)
		{
			return this.componentId;
		}
		public virtual void setTimestamp
		(
			long timestamp
		)
		{
			this.timestampHolder.w.vq(timestamp);
		}
		public virtual long getTimestamp
		(
		)
		{
			return this.timestampHolder.w.bg();
		}
		public virtual bool isAlreadyNotifiedOfReResolution
		(
		)
		{
			return this.alreadyNotifiedOfReResolution;
		}
		public virtual void setAlreadyNotifiedOfReResolution
		(
			bool alreadyNotifiedOfReResolution
		)
		{
			this.alreadyNotifiedOfReResolution = alreadyNotifiedOfReResolution;
		}
		public virtual bool isComponentIdIsAnAppId
		(
		)
		{
			return this.componentIdIsAnAppId;
		}
	}
}
