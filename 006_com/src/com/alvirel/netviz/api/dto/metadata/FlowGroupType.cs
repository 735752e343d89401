namespace com.alvirel.netviz.api.dto.metadata
{
	internal enum FlowGroupType
	{
		UNMAPPED,
		MAPPED
	}
}
