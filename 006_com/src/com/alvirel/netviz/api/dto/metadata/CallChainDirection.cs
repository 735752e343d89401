/*
 * Whether a call chain point is an entry or an exit.
 */
namespace com.alvirel.netviz.api.dto.metadata
{
	public enum CallChainDirection 
	{
		ENTRY,
		EXIT
	}
}
