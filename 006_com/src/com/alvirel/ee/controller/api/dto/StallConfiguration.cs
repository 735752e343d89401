namespace com.alvirel.ee.controller.api.dto
{
	/// <summary>
	/// Represents the Stall Configuration for transactions.
	/// </summary>
	public class StallConfiguration:RalbevelSerializable
	{
		private const long serialVersionUID = 1L;
		private bool absolute;
		private int absoluteTimeInSecs;
		private int btSLAViolationMultiplier;

		/// <returns> the absolute </returns>
		public virtual bool isAbsolute()
		{
			return absolute;
		}

		/// <summary>
		/// Sets the absolute to a specified value.
		/// </summary>
		/// <param name="absolute"> the absolute to set </param>
		public virtual void setAbsolute(bool absolute)
		{
			this.absolute = absolute;
		}

		/// <returns> the absoluteTimeInSecs </returns>
		public virtual int getAbsoluteTimeInSecs()
		{
			return absoluteTimeInSecs;
		}

		/// <summary>
		/// Accepts the absolute time of a transaction (in seconds) at which a stall is detected; the value is not stored.
		/// </summary>
		/// <param name="absoluteTimeInSecs"> the absoluteTimeInSecs </param>
		public virtual void setAbsoluteTimeInSecs(int absoluteTimeInSecs)
		{
		}

		/// <returns> the btSLAViolationMultiplier </returns>
		public virtual int getBtSLAViolationMultiplier()
		{
			return btSLAViolationMultiplier;
		}

		/// <summary>
		/// Sets the multiplier for 90th percentile base-line response time to determine if a transaction is stalled.
		/// </summary>
		/// <param name="btSLAViolationMultiplier"> the btSLAViolationMultiplier to set </param>
		public virtual void setBtSLAViolationMultiplier(int btSLAViolationMultiplier)
		{
			this.btSLAViolationMultiplier = btSLAViolationMultiplier;
		}

		/// <summary>
		/// The default is non-absolute mode with multiplier 300. absoluteTimeInSecs keeps its field
		/// default.
		/// </summary>
		public static StallConfiguration getDefaultStallConfiguration()
		{
			StallConfiguration stallConfiguration = new StallConfiguration();
			stallConfiguration.setAbsolute(false);
			stallConfiguration.setAbsoluteTimeInSecs(0);
			stallConfiguration.setBtSLAViolationMultiplier(300);
			return stallConfiguration;
		}

		/// <summary>
		/// Only the multiplier appears in this text.
		/// </summary>
		public override string ToString()
		{
			return "StallConfiguration{" + "btSLAViolationMultiplier=" + btSLAViolationMultiplier + '}';
		}
	}
}
