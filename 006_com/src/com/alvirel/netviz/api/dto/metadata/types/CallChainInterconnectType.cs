namespace com.alvirel.netviz.api.dto.metadata.types
{
	internal enum CallChainInterconnectType 
	{
		DIRECT,
		ONE_TERMINATION,
		PROXY,
		CROSS_APP
	}
}
