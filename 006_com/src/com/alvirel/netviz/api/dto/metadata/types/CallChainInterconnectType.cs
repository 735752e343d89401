/*
 * How call chain ends are joined: direct, one termination, proxy or cross app.
 */
namespace com.alvirel.netviz.api.dto.metadata.types
{
	public enum CallChainInterconnectType 
	{
		DIRECT,
		ONE_TERMINATION,
		PROXY,
		CROSS_APP
	}
}
