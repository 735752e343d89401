namespace com.alvirel.netviz.api.dto.metadata
{
	internal enum CallChainDirection 
	{
		ENTRY,
		EXIT
	}
}
