using com.alvirel.ee.agent.util.pool;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Abstract class for common behavior for a match point payload.
	/// </summary>
	public abstract class AMatchPointPayload : APooledObject, IMatchPointPayload
    {
        /// <summary>
        /// False by default and after reset, so a pooled payload is not released at transaction end
        /// unless this is set again.
        /// </summary>
        private bool releaseOnEnclosingTransactionEnd;

		/// <summary>
		/// Determines whether this payload should be released to the pool at the
		/// end of the enclosing transaction.
		/// </summary>
		/// <returns> True if the payload should be released. False otherwise.
		/// 
		/// </returns>
		public virtual bool shouldReleaseOnEnclosingTransactionEnd()
		{
			return releaseOnEnclosingTransactionEnd;
		}
		
		public virtual void  setReleaseOnEnclosingTransactionEnd(bool releaseOnEnclosingTransactionEnd)
		{
			this.releaseOnEnclosingTransactionEnd = releaseOnEnclosingTransactionEnd;
		}

		/// <summary>
		/// Clears per-use state before the object goes back to the pool.
		/// </summary>
		public override void  reset()
		{
            releaseOnEnclosingTransactionEnd = false;
		}
	}
}
