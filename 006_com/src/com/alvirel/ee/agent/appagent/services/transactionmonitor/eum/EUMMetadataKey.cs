/*
 * Keys naming the EUM metadata fields, such as GUID, BT id and durations.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
	public enum EUMMetadataKey
	{
		GUID,
		BT_ID,
		BT_ESTIMATE_RESPONSE_TIME,
		BT_DURATION,
		SERVER_SNAPSHOT_TYPE,
		HAS_ENTRY_POINT_ERRORS,
		GLOBAL_ACCOUNT_NAME
	}
}
