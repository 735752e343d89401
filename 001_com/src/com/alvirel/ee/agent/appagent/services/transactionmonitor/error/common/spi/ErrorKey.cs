using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi {
	/// <summary>
	/// Interface for ErrorKey
	/// </summary>
	public interface ErrorKey {
		/// <summary>
		/// Method to compare to ErrorKey Objects
		/// </summary>
		bool Equals(Object errorKey);

		/// <summary>
		/// Method to get hashcode
		/// </summary>
		int GetHashCode();

	}
}
