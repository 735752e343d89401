/*
 * Holds a role's description and display name on top of AConfigObject; ToString returns getName()
 * from that base class, not the display name.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using global::System;

	/// <summary>
	/// DTO representation of a single role
	/// </summary>
	internal class Role : AConfigObject
	{
		private string description;
		private string displayName;

		public virtual string getDescription()
		{
			return description;
		}

		public virtual void setDescription(string description)
		{
			this.description = description;
		}

		public virtual string getDisplayName()
		{
			return displayName;
		}

		public virtual void setDisplayName(string displayName)
		{
			this.displayName = displayName;
		}

		public override string ToString()
		{
			return getName();
		}
	}
}
