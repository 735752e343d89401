namespace com.alvirel.ee.controller.api.constants
{
	/// <summary>
	/// The diagnostic data module (feature) type.
	/// </summary>
	public enum ApplicationDiagnosticDataType
	{

		/// <summary>
		/// Ordinals are implicit, from ERROR = 0 to VIRTUAL_PAGE = 13. Appending new members keeps
		/// the existing values.
		/// </summary>
		ERROR,
		MEMORY,
		CACHE,
		TRACKED_OBJECT,
		COLLECTIONS,
		STACK_TRACE,
		THREAD_TASK,
		BASE_PAGE,
		IFRAME,
		AJAX_REQUEST,
		SYNTH_JOB_REF,
		MOBILE_REQUEST,
		SERVICE_ENDPOINT,
		VIRTUAL_PAGE

	}

}
