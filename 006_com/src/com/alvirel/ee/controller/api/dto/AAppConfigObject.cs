namespace com.alvirel.ee.controller.api.dto
{
	/// <summary>
	/// Base class to provide concrete methods and properties for Application config objects
	/// </summary>
	public class AAppConfigObject:AConfigObject
    {
		private const long serialVersionUID = 1L;

		private long applicationId;
	
		virtual public long getApplicationId()
		{
			return this.applicationId;
		}

		virtual public void  setApplicationId(long applicationId)
		{
			this.applicationId = applicationId;
		}


		/// <summary>
		/// The label says AConfigObject, not this class name. This class defines no deepCopy of its
		/// own, so applicationId is only copied by base code if that code copies it.
		/// </summary>
		public override string ToString()
		{
			return "AConfigObject ( " + base.ToString() + "    applicationId = " + this.applicationId + "     )";
		}
	}
}
