namespace com.alvirel.netviz.api.dto.constants
{
	internal enum FileTransferProtocolType
	{
		SCP
	}
}
