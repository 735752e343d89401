/*
 * File transfer protocols, of which only SCP is defined.
 */
namespace com.alvirel.netviz.api.dto.constants
{
	public enum FileTransferProtocolType
	{
		SCP
	}
}
