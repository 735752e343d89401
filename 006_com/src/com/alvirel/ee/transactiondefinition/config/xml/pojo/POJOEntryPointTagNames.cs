/*
 * Holds the XML tag names for POJO entry-point rules. POJOMatchRuleGenerator writes these tags and
 * POJOMatchRuleParser reads them, on top of the shared TagNames.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.pojo
{

	using TagNames = com.alvirel.ee.transactiondefinition.config.xml.boot.TagNames;

	/// <summary>
	/// Contains all the tags defined for POJO entry points.
	/// </summary>
	internal class POJOEntryPointTagNames : TagNames
	{

		public const string POJO_ENTRY_POINTS = "pojo-entry-points";
		public const string POJO_RULE = "pojo-rule";
		public const string MATCH_CLASS = "match-class";
		public const string MATCH_METHOD = "match-method";
		public const string SPLIT_CONFIG = "split-config";
		public const string SPLIT_EXCLUDE = "split-exclude";
		/// <summary>
		/// operation is used as an attribute on split-config elements, not as an element of its
		/// own.
		/// </summary>
		public const string OPERATION = "operation";
		public const string DISPLAY_NAME = "display-name";
		public const string BACKGROUND = "background";
	}

}
