/*
 * Collects string pieces for writing request XML: angle-bracket and closing-tag fragments, name
 * and value attribute names, a file argument type, a node-id name and a newline, on top of
 * inherited config tag names.
 */
namespace com.alvirel.ee.rest {

	using com.alvirel.ee.transactiondefinition.config.xml;

	public class RESTTagNames : AppAgentConfigTagNames {

		public static readonly string NODE_ID = "node-id";
		/// <summary>
		/// Unlike END_REQUEST_TAG, this one ends in a newline.
		/// </summary>
		public static readonly string START_REQUEST_TAG = "<request>\n";
		public static readonly string END_REQUEST_TAG = "</request>";
		public static readonly string TAG_OPEN = "<";
		public static readonly string TAG_CLOSE = ">";

		public static readonly string SIMPLE_TAG_CLOSE = "/>";
		public static readonly string COMPLEX_END_TAG_OPEN = "</";
		public static readonly string NAME_ATTR = "name";
		public static readonly string VALUE_ATTR = "value";
		public static readonly string ARGUMENT_TYPE_ATTRIBUTE = "rest-argument-type";
		public static readonly string FILE_ARGUMENT_TYPE = "file";
		public static readonly string NEW_LINE = "\n";

	}
}
