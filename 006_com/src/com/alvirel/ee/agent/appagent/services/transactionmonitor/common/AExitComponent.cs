/*
 * Base for exit components that hold a component ID string and a backend ID, together with the
 * backend ID in string form. The ADLong constructor stores the backend ID and its string form, and
 * Equals, GetHashCode and ToString all use these values. Subclasses decide through
 * isComponentIsAForeignAppId whether the component is a foreign app ID.
 */
using com.alvirel.ee.agent.util.javalang;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Common component for WebService and Web components.
	/// </summary>
	public abstract class AExitComponent
	{
		public abstract bool isComponentIsAForeignAppId();
		
		/// <summary>
		/// Component ID for this component
		/// </summary>
		protected internal string componentIdString;

		protected internal ADLong backendId;

		protected internal string backendIdString;

		protected internal AExitComponent()
		{
		}
		
		protected internal AExitComponent(ADLong backendId)
		{
			this.backendId = backendId;
			// The string form is computed once, at construction, and a later change to backendId
			// does not update backendIdString.
			backendIdString = System.Convert.ToString(backendId);
		}
		
		
		public virtual string getComponentId()
		{
			return componentIdString;
		}
		
		
		public virtual string getComponentIdString()
		{
			return componentIdString;
		}
		
		
		/// <summary>
		/// Set the Component ID string.
		/// </summary>
		/// <param name="componentId"></param>
		public virtual void  setComponentId(string componentId)
		{
			// For a string argument Convert.ToString returns the value unchanged, so a null ID
			// stays null; Equals and GetHashCode allow for a null componentIdString.
			this.componentIdString = System.Convert.ToString(componentId);
		}
		
		
		public virtual ADLong getBackendId()
		{
			return backendId;
		}
		
		
		public virtual string getBackendIdString()
		{
			return backendIdString;
		}
		
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(5L, 4, 543356230)).Append(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(13L, 7, 1655671254, 9L)).Append(componentIdString).Append(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289247071, ':', 6)).Append(backendId).Append('}');
			return sb.ToString();
		}
		
		public override bool Equals(object o)
		{
			if (this == o)
				return true;
			if (o == null || GetType() != o.GetType())
				return false;

			AExitComponent that = (AExitComponent) o;

			// Unlike componentIdString, backendId and backendIdString are used here without null
			// checks, so a comparison expects both to be set, as the ADLong constructor does.
			if (!backendId.Equals(that.backendId))
				return false;
			if (!backendIdString.Equals(that.backendIdString))
				return false;
			return (componentIdString != null?componentIdString.Equals(that.componentIdString):that.componentIdString == null);
		}
		
		public override int GetHashCode()
		{
			// Hashes the same three values that Equals compares, using 0 for a null component ID
			// and multiplying by 31 at each step.
			int result = (componentIdString != null)?componentIdString.GetHashCode():0;
			result = 31 * result + backendId.GetHashCode();
			result = 31 * result + backendIdString.GetHashCode();
			return result;
		}
	}
}
