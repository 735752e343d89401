/*
 * Config object tied to one application component: it adds that component's id to the
 * AConfigObject fields and carries the id through ToString and deepCopy.
 */
namespace com.alvirel.ee.controller.api.dto
{
	/// <summary>
	/// Base class to provide concrete methods and properties for Application config objects
	/// </summary>
	public class AAppComponentConfigObject:AConfigObject, RalbevelSerializable
    {

		private const long serialVersionUID = 1L;

		private long applicationComponentId;

		virtual public long getApplicationComponentId()
		{
			return this.applicationComponentId;
		}

		virtual public void  setApplicationComponentId(long applicationComponentId)
		{
			this.applicationComponentId = applicationComponentId;
		}


		public override string ToString()
		{
			return "AConfigObject ( " + base.ToString() + "    applicationComponentId = " +
				this.applicationComponentId + "     )";
		}

		/// <summary>
		/// Copies from this object into dto, first the base fields through the base deepCopy, then
		/// the component id.
		/// </summary>
		virtual public void  deepCopy(AAppComponentConfigObject dto)
		{
			base.deepCopy(dto);
			dto.setApplicationComponentId(this.applicationComponentId);
		}
	}
}
