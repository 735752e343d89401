/*
 * Holds an atomic disabled flag for entry point detection and passes its current value to
 * observers; disable and enable only flip the flag, so observers hear about it only when
 * valueChanged is called afterwards.
 */
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using Observable = AlviRel.Utils.Wrappers.Observable;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class EntryPointDetectionObservable : Observable
	{
		protected internal readonly IAgentAtomicBoolean detectionDisabled = new AgentAtomicBooleanImpl();

		public virtual void valueChanged()
		{
			setChanged();
			notifyObservers(detectionDisabled.get());
		}

		public virtual void disable()
		{
			detectionDisabled.set(true);
		}

		public virtual void enable()
		{
			detectionDisabled.set(false);
		}

		public virtual bool isDetectionDisabled()
		{
			return detectionDisabled.get();
		}
	}
}
