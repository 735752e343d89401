/*
 * Marks a quiet period that starts at construction. quietTime is multiplied by 60000, so 5 gives
 * 300000, and isQuietTimeElapsed is true only once strictly more than that has passed, measured by
 * the same clock call. Whether it is eligible again is left to the collection ticker.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.sla
{
	public class QuietTimeTicker
	{
		internal SLACollectionTicker collectionTicker;
		private long criticalStartTime;
		private long QUIET_TIME_FOR_CRITICAL;

		public QuietTimeTicker(SLACollectionTicker collectionTicker, int quietTime)
		{
			this.collectionTicker = collectionTicker;
			this.criticalStartTime = com.alvirel.ee.util.clock.vv.mv();
			this.QUIET_TIME_FOR_CRITICAL = quietTime * 60 * 1000;
		}

		public virtual bool isQuietTimeElapsed()
		{
			if (com.alvirel.ee.util.clock.vv.mv() - criticalStartTime > QUIET_TIME_FOR_CRITICAL)
			{
				return true;
			}

			return false;
		}

		public virtual bool isEligibleAgain()
		{
			return collectionTicker.isCollectionEnabled();
		}

		public virtual SLACollectionTicker getCollectionTicker()
		{
			return collectionTicker;
		}
	}
}
