/*
 * Whether a flow group is mapped or unmapped.
 */
namespace com.alvirel.netviz.api.dto.metadata
{
	public enum FlowGroupType
	{
		UNMAPPED,
		MAPPED
	}
}
