namespace com.alvirel.ee.service.analytics.common
{
	/// <summary>
	/// One conversion rule. The target type is fixed; the enabled flag can be turned off from any
	/// thread after a failed conversion.
	/// </summary>
	public class TypeConversionDetail
	{
		/// the type the name/value should be converted to if possible.
		private readonly ConversionType? type;
		///a configuration which is enable or disabled based on whether or not we can parse it properly. 
		private volatile bool enabled;

		public TypeConversionDetail(ConversionType? type)
		{
			this.type = type;
			// Starts enabled; a new configuration brings new detail objects, which turns a rule
			// back on.
			this.enabled = true;

		}

		public virtual bool isEnabled()
		{
			return enabled;
		}

		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}

		public virtual ConversionType? getType()
		{
			return type;
		}


	}

}
