/*
 * Per-transformation error state kept in ErrorValue's map. The atomic counter is incremented on
 * each report. The volatile disabled flag is set once the count passes the rule-suppression
 * threshold, and it is visible to other threads without locking.
 */
namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
	using AgentAtomicIntegerImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl;
	
	using IAgentAtomicInteger = com.alvirel.ee.util.spi.IAgentAtomicInteger;

	public class TransformationErrorCount
	{

		private IAgentAtomicInteger counter;
		private volatile bool disabled;

		public TransformationErrorCount()
		{
			counter = new AgentAtomicIntegerImpl(0);
			disabled = false;
		}

		public virtual IAgentAtomicInteger getCounter()
		{
			return counter;
		}

		public virtual void setDisabled(bool disabled)
		{
			this.disabled = disabled;
		}

		public virtual bool isDisabled()
		{
			return disabled;
		}
	}

}
