namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	/// <summary>
	/// Chooses whether keys are matched by identity or by value.
	/// </summary>
	public enum KeyComparison {
		//comparing reference position
		BY_REFERENCE,

		//by value using equals and hashcode
		BY_VALUE
	}
}
