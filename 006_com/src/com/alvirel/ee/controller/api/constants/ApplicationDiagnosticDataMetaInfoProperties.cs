namespace com.alvirel.ee.controller.api.constants
{
	/// <summary>
	/// Enumerated all the keys that an <seealso cref="com.alvirel.ee.controller.api.dto.ApplicationDiagnosticDataMetaInfo"/> instance has.
	/// These keys can be added to <seealso cref="Map"/> instances that are stored in <seealso cref="com.alvirel.ee.controller.api.dto.ApplicationDiagnosticDataMetaInfo#meta"/>
	/// </summary>
	internal class ApplicationDiagnosticDataMetaInfoProperties
	{
		/// <summary>
		/// Keys used in the meta map of diagnostic data.
		/// </summary>
		public const string SUB_TYPE = "SUB_TYPE";
		public const string CREATED_ON = "CREATED_ON";
	}

}
