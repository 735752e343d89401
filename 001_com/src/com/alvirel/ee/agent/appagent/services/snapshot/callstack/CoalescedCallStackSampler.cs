/*
 * Declares a coordinator for call-stack samplers whose constructor takes a bounded set of samplers
 * and a snapshot service. None of its methods stores what it is given, so scheduling, removal and
 * run change nothing, and the two getters answer 0 and false.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	using ITransactionSnapshotService = com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService;
	using com.alvirel.ee.agent.util.bounded.collections;
	using IAgentScheduledThreadPoolExecutor = com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor;
	using AlviRel.Common.Translation;

	public class CoalescedCallStackSampler
	{
		[JavaNotImplemented]
		public CoalescedCallStackSampler(BoundedHashSet<CallStackSampler> activeCSS, ITransactionSnapshotService snapshotService)
		{
		}

		[JavaNotImplemented]
		public void scheduleForSampling(CallStackSampler css, IAgentScheduledThreadPoolExecutor scheduler, int samplingInterval)
		{
		}

		[JavaNotImplemented]
		public static void setContentionTracking(bool contentionTracking)
		{
		}

		[JavaNotImplemented]
		public void removeSampler(CallStackSampler css, IAgentScheduledThreadPoolExecutor scheduler)
		{
		}

		[JavaNotImplemented]
		public int getSamplingFreqInEffect()
		{
			return 0;
		}

		/// <summary>
		/// Stays false even after setContentionTracking(true), because that setter keeps no flag.
		/// </summary>
		[JavaNotImplemented]
		public static bool isContentionTrackingEnabled()
		{
			return false;
		}

		[JavaNotImplemented]
		public void run()
		{
		}

		/// <summary>
		/// Uses object's default, which gives the type's full name.
		/// </summary>
		public override string ToString()
		{
			return base.ToString();
		}
	}

}
