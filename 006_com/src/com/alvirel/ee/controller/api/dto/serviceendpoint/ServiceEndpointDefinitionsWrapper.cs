/*
 * Carries an array of service endpoint definitions together with a last-updated timestamp. Both
 * the setter and the getter turn a null array into an empty one, so the getter never returns null.
 * The timestamp is stored as given, with no check.
 */
namespace com.alvirel.ee.controller.api.dto.serviceendpoint
{
	public class ServiceEndpointDefinitionsWrapper
	{
		private ServiceEndpointDefinition[] serviceEndpointDefinitions = new ServiceEndpointDefinition[0];
		private long lastUpdatedTimestamp;


		public ServiceEndpointDefinitionsWrapper()
		{
		}

		/// <summary>
		/// Goes through the setter so that a null definitions argument is stored as an empty array.
		/// </summary>
		public ServiceEndpointDefinitionsWrapper(ServiceEndpointDefinition[] definitions, long timestamp)
		{
			setServiceEndpointDefinitions(definitions);
			this.lastUpdatedTimestamp = timestamp;
		}

		/// <summary>
		/// The stored array itself is returned, not a copy, so changes made by the caller show up
		/// in this wrapper.
		/// </summary>
		public virtual ServiceEndpointDefinition[] getServiceEndpointDefinitions()
		{
			if (serviceEndpointDefinitions == null)
			{
				return new ServiceEndpointDefinition[0];
			}
			return serviceEndpointDefinitions;
		}

		public virtual void setServiceEndpointDefinitions(ServiceEndpointDefinition[] serviceEndpointDefinitions)
		{
			if (serviceEndpointDefinitions == null)
			{
				this.serviceEndpointDefinitions = new ServiceEndpointDefinition[0];
			}
			else
			{
				this.serviceEndpointDefinitions = serviceEndpointDefinitions;
			}
		}

		public virtual long getLastUpdatedTimestamp()
		{
			return lastUpdatedTimestamp;
		}

		public virtual void setLastUpdatedTimestamp(long lastUpdatedTimestamp)
		{
			this.lastUpdatedTimestamp = lastUpdatedTimestamp;
		}
	}
}
