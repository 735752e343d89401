namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum {
	/// <summary>
	/// A collection of keys for the pseudomap of EUM Metadata
	/// </summary>
	public enum EUMMetadataKey {
		/// <summary>
		/// Keys for the EUM metadata map. Each one names a single metadata field.
		/// </summary>
		GUID,
		BT_ID,
		BT_ESTIMATE_RESPONSE_TIME,
		BT_START_TIME,
		BT_DURATION,
		SERVER_SNAPSHOT_TYPE,
		HAS_ENTRY_POINT_ERRORS,
		GLOBAL_ACCOUNT_NAME
	}
}
