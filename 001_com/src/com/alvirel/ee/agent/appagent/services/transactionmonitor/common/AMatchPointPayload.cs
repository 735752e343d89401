namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using APooledObject = com.alvirel.ee.agent.util.pool.APooledObject;

	/// <summary>
	/// As of 4.4, AMatchPointPayload does not hold any transaction related data and therefore should
	/// be released immediately after invocation of finishCompleteDataUpdates() by some other logic.
	/// 
	/// Previously we could release an AMPP at the end of the enclosing transaction because, for
	/// correlation purposes, we wanted to use the original correlation data.But now, we want to
	/// update the original correlation data with downstream things like filtered eligible data
	/// and discovered data. Instead, we copy all the correlation data into a correlation snapshot
	/// which is the object now logic that should hold the data.
	/// 
	/// This should be fine because we have a single method that finishes complete data updates,
	/// and we can call AMPP.releaseIfPooled() there, so the AMPP will have a short lifetime.
	/// </summary>
	public abstract class AMatchPointPayload : APooledObject, IMatchPointPayload
	{
		/// <summary>
		/// Starts true so a fresh or reset payload is released when its enclosing transaction ends
		/// unless a caller turns this off.
		/// </summary>
		private bool releaseOnEnclosingTransactionEnd = true;

		protected AMatchPointPayload()
		{
		}

		public virtual bool shouldReleaseOnEnclosingTransactionEnd()
		{
			return releaseOnEnclosingTransactionEnd;
		}

		public virtual void setReleaseOnEnclosingTransactionEnd(bool releaseOnEnclosingTransactionEnd)
		{
			this.releaseOnEnclosingTransactionEnd = releaseOnEnclosingTransactionEnd;
		}

		/// <summary>
		/// Restores the default flag before the object goes back to the pool, so a reused payload
		/// never carries over the previous caller's setting.
		/// </summary>
		public override void reset()
		{
			releaseOnEnclosingTransactionEnd = true;
		}

	}

}
