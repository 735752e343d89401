/*
 * Blacklists and reverts instrumentation points through a NeutralizerStrategy.
 * NeutralizerStrategyFactory picks that strategy lazily, once per process: the retransform-based
 * strategy when the agent entry point reports retransformation support, and the break-based
 * strategy otherwise. On hot disable, Neutralizer forwards the event to its strategy and clears
 * the factory's instance, so the next getStrategy call chooses again. An existing Neutralizer
 * keeps its old strategy reference until resetNeutralizerStrategy or setNeutralizerStrategy is
 * called.
 */
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
	using IBTDataLifecycleListener = com.alvirel.ee.agent.appagent.services.transactionmonitor.IBTDataLifecycleListener;

	public class Neutralizer : IBTDataLifecycleListener
	{
		private NeutralizerStrategy neutralizerStrategy;

		internal Neutralizer()
		{
			neutralizerStrategy = NeutralizerStrategyFactory.getStrategy();
		}

		public virtual void blacklistInstrumentationPoint(string className, string methodName, int transformationId)
		{
			neutralizerStrategy.blacklistInstrumentationPoint(className, methodName, transformationId);
		}

		public virtual void revertAllInstrumentationNeutralization()
		{
			neutralizerStrategy.revertAllInstrumentationNeutralization();
		}

		public virtual void onTransactionMonitorHotDisable()
		{
			if (neutralizerStrategy != null)
			{
				neutralizerStrategy.onTransactionMonitorHotDisable();
			}
			NeutralizerStrategyFactory.reset();
		}

		public virtual void onTransactionMonitorHotEnable()
		{
			//Do nothing
		}

		public virtual void setNeutralizerStrategy(NeutralizerStrategy neutralizerStrategy)
		{
			this.neutralizerStrategy = neutralizerStrategy;
		}

		public virtual void resetNeutralizerStrategy()
		{
			neutralizerStrategy = NeutralizerStrategyFactory.getStrategy();
		}
	}

	internal class NeutralizerStrategyFactory
	{

		private static NeutralizerStrategy instance;

		/// <summary>
		/// Checks once without the lock for the common case and again inside it, so racing first
		/// callers still create only one strategy.
		/// </summary>
		internal static NeutralizerStrategy getStrategy()
		{
			if (instance == null)
			{
				lock (typeof(NeutralizerStrategyFactory))
				{
					if (instance == null)
					{
						if (!isReTransformSupported())
						{
							instance = new BreakNeutralizerStrategy();
						}
						else
						{
							instance = new ReTransformNeutralizerStrategy();
						}
					}
				}
			}
			return instance;
		}

		protected internal static bool isReTransformSupported()
		{
			return AgentEntryPoint.reTransformSupported;
		}

		/// <summary>
		/// Runs without the lock. The next getStrategy call builds a new instance.
		/// </summary>
		internal static void reset()
		{
			instance = null;
		}

	}

}
