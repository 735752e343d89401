namespace com.alvirel.ee.agent.util.bounded.collections
{
	/// <summary>
	/// Relays a notification upon over flow of a bounded collection.  This is based on the singleton pattern so a
	/// single bounds overflow error reporter may be registered for any bounds overflow.
	/// </summary>
	/// @since 3.7.0 
	public class BoundsOverFlowHandlerDelegate : IBoundsOverFlowHandler
	{
		/// <summary>
		/// Public and not readonly, so this can be replaced from outside.
		/// </summary>
		public static BoundsOverFlowHandlerDelegate _instance = new BoundsOverFlowHandlerDelegate();

		/// <summary>
		/// Not volatile; a monitor set on one thread is not guaranteed visible at once on others.
		/// </summary>
		private IBoundsOverFlowHandler overFlowMonitor;
		
		/// <returns> the singleton instance of the reporter </returns>
		public static BoundsOverFlowHandlerDelegate getInstance()
		{
			return _instance;
		}

		private BoundsOverFlowHandlerDelegate()
		{
		}

		/// <param name="overFlowMonitor"> the overflow handler to set </param>
		public virtual void setOverFlowMonitor(IBoundsOverFlowHandler overFlowMonitor)
		{
			this.overFlowMonitor = overFlowMonitor;
		}


		/// <param name="boundsEnforcer"> enforcer of bounds for {@linkplain IBoundedCollection}'s </param>
		public virtual void onCollectionOverFlow(BoundsEnforcer boundsEnforcer)
		{
			// With no monitor set, overflows are silently dropped.
			if (overFlowMonitor != null)
			{
				overFlowMonitor.onCollectionOverFlow(boundsEnforcer);
			}
		}
	}
}
