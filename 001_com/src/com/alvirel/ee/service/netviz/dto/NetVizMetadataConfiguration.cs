/*
 * Carries one ADMap from FlowGroup to a nullable bool, which callers read and replace as a whole
 * through a single get/set pair, with no checks.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.netviz.api.dto.metadata;

namespace com.alvirel.ee.service.netviz.dto
{

	public class NetVizMetadataConfiguration
	{
		/// <summary>
		/// bool? gives each FlowGroup three possible states: true, false or null.
		/// </summary>
		private ADMap<FlowGroup, bool?> dpiConfigRequest;

		public virtual ADMap<FlowGroup, bool?> getDpiConfigRequest()
		{
			return dpiConfigRequest;
		}

		public virtual void setDpiConfigRequest(ADMap<FlowGroup, bool?> dpiConfigRequest)
		{
			this.dpiConfigRequest = dpiConfigRequest;
		}


	}
}
