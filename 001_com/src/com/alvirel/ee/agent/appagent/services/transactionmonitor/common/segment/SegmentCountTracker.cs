using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;
using System;

using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment
{

    /// <summary>
    /// Estimates whether there's room in a snapshot to add more segments.
    /// Note that we might underestimate because we're counting threads,
    /// even though we don't allow more than one thread to add segments to
    /// a single snapshot at a time.  This is because you can be a callout
    /// segment and have an asynchronous segment, so there would still be
    /// two threads concurrently trying to add segments.
    /// 
    /// Also note that we might OVER estimate because we don't know which
    /// segments in the known segments have already been written to the
    /// snapshot. For example, with AsyncSegments that haven't ended yet,
    /// and so they're still in the known segments yet we already have
    /// one for them on the snapshot AND we have a permit for them.
    /// </summary>
    public class SegmentCountTracker
	{

		private const int OVERBOOKING_FACTOR = 8;

		private readonly ILogger logger;

		private readonly int maxSegments;

		/// <summary>
		/// Starts at one, so one permit is taken before any is issued and at most maxSegments - 1
		/// more can be granted.
		/// </summary>
		private readonly IAgentAtomicInteger numberOfIssuedPermits = new AgentAtomicIntegerImpl(1);

		internal SegmentCountTracker(ILogger logger, int maximumNumberOfSegmentsAllowed)
		{
			this.logger = logger;
			// Clamped to at least one so a zero or negative limit still allows the first permit.
			maxSegments = Math.Max(1, maximumNumberOfSegmentsAllowed);
		}

		internal virtual bool hasRoomForAnnouncements(int knownSegments)
		{
			int currentPermits = numberOfIssuedPermits.get();
			// Known segments that hold no permit yet; negative values count as zero below.
			int unpermittedSegments = knownSegments - currentPermits;
			int roomForMoreSegments = maxSegments - currentPermits;
			// Allows up to eight times the free room in unpermitted segments. With max 10, 4
			// permits and 50 known: 8*6=48 is not greater than 46? It is, so room remains; at 53
			// known (49 unpermitted) room is refused.
			bool hasRoom = OVERBOOKING_FACTOR * roomForMoreSegments > Math.Max(0, unpermittedSegments);
			if (hasRoom)
			{
				logger.Trace($"Still room for announcements, knownSegments={knownSegments}, #permits={currentPermits}" + $", free room={roomForMoreSegments}");
			} else
			{
				logger.Debug($"No room for announcements, knownSegments={knownSegments}, #permits={currentPermits}" + $", free room={roomForMoreSegments}");
			}
			return hasRoom;
		}

		internal virtual bool obtainPermitForNewSegment()
		{
			// Increment first, then check, so racing threads never together pass the limit; a
			// loser undoes its increment below.
			int current = numberOfIssuedPermits.incrementAndGet();
			if (current <= maxSegments)
			{
				logger.Trace($"Number of issued permits is {current}, proceeding");
				return true;
			}
			current = numberOfIssuedPermits.decrementAndGet();
			logger.Debug($"Number of issued permits over the limit at {current}");
			return false;
		}

		internal virtual void returnPermitForNewSegment()
		{
			// No floor check: returning more permits than were obtained drives the count below its
			// starting value.
			int current = numberOfIssuedPermits.decrementAndGet();
			logger.Debug($"Returned a permit, now at {current}");
		}

	}

}
