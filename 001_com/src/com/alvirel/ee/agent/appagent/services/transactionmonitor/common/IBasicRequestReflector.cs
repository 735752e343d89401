using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	/// <summary>
	/// Reads one named header from a request passed as a plain object, so callers need no
	/// compile-time request type.
	/// </summary>
	public interface IBasicRequestReflector {
		/// <summary>
		/// Method to get header from request Object
		/// </summary>
		String getHeader(Object request, String headerName);
	}
}
