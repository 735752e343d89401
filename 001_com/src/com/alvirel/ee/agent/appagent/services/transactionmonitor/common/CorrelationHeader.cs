/*
 * Builds and reads one delimited correlation string made of attribute=value pairs joined by "*".
 * It has two modes. In writer mode (the no-argument, StringBuilder and monitor-only constructors),
 * addHeader appends pairs to a builder and refuses any pair that would push the text past the
 * monitor's size limit. In reader mode (the string constructors), the incoming text is trimmed to
 * its last ", " segment and split into a map that getHeader and getAllHeaders read. Only reader
 * mode creates the map, and only writer mode creates or receives the builder.
 */
using System;
using System.Text;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
	using IStringTokenizer = com.alvirel.ee.util.spi.IStringTokenizer;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using StringRegexOperations = com.alvirel.ee.util.stringop.StringRegexOperations;

	public class CorrelationHeader {

		public const string CORRELATION_GLOBAL_HEADER = "ralbevelheader";

        /// <summary>
        /// W3C Baggage HTTP header name
        /// </summary>
        public const string W3C_BAGGAGE_HEADER = "baggage";

        /// <summary>
        /// The key in Baggage header that contains the CorrelationHeader
        /// </summary>
        public const string W3C_BAGGAGE_CORRELATION_KEY = "ralbevelheader";
		public const string MUST_TAKE_SNAPSHOT = "alvirelsnapshotenabled";

		public const string DEV_MODE_ENABLED = "devmodeenabled";


		public const string APPLICATION_ID = "appId";
		public const string BUSINESS_TRANSACTION_NAME_HEADER = "btname";
		public const string BUSINESS_TRANSACTION_ID_HEADER = "btid";
		public const string ENTRY_POINT_TYPE_HEADER = "bttype";
		public const string ENTRY_POINT_TYPE_HEADER_STRING = "bttypestr";
		public const string BT_COMPONENT_MAPPING_HEADER = "btcomp";
		public const string SNAPSHOT_ENABLE_HEADER = "snapenable";
		public const string REQUEST_GUID_HEADER = "guid";
		public const string EXIT_POINT_GUID_HEADER = "exitguid";
		public const string COMPONENT_ID_FROM_HEADER = "cidfrom";
		public const string COMPONENT_ID_TO_HEADER = "cidto";
		//  This can be used on the egress side, but only when we are not in switch tier mode.  If we try to get away
		// with resolving at exit instead of at entry time, we can use this to find the correct call order at exit detection time.
		public const string EXIT_CALL_TYPE_ORDER = "etypeorder";
		public const string EXIT_CALL_SUBTYPE = "esubtype";
		public const string CID_IS_APPID_PREFIX = "A";
		public const string CID_IS_FEDERATED_APPID_PREFIX = "Ex";
		public const string ASYNC_CALL = "async";
		public const string UNRESOLVED_EXIT_ID_HEADER = "unresolvedexitid"; // This is used when ingress and egress use a different exit call identifier
		public const string MATCH_CRITERIA_TYPE_HEADER = "mctype"; // type of resolution, "auto" or "custom"
		public const string MATCH_CRITERIA_VALUE_HEADER = "mcvalue"; // value from which to create custom index
		public const string ORIGIN_TIMESTAMP = "ts"; // timestamp
		public const string DISABLE_TRANSACTION_DETECTION_HEADER = "notxdetect"; // boolean to disable transaction detection in downstream tiers
		public const string HEADER_SEPARATOR = "*";
		public const string ATTRIBUTE_VALUE_SEPARATOR = "=";
		public const char VALUE_DELIMITER = ',';
	
		// Used for when auto transaction discovery has been disabled.
		public const string DISABLING_HEADER = DISABLE_TRANSACTION_DETECTION_HEADER + ATTRIBUTE_VALUE_SEPARATOR + "true";
	
		public const string THREAD_CALL_CHAIN_FOR_OUT_OF_PROCESS = "tcop";
		public const string THREAD_CALL_CHAIN_FOR_IN_PROCESS = "tcip"; // thread invocation stack and callgraph based causation
	
		// match criteria type values
		public const string MATCH_CRITERIA_TYPE_DISCOVERED = "auto";
		public const string MATCH_CRITERIA_TYPE_CUSTOM = "custom";
	
		// Used to disable resolution in the middle of TX popogation
		public const string DONOTRESOLVE = "donotresolve";

		/// <summary>
		/// Expands to "*donotresolve=true", which already starts with the separator so it can be
		/// appended directly after an existing non-empty header string.
		/// </summary>
		public const string APPEND_DONOTRESOLVE_TRUE = HEADER_SEPARATOR + DONOTRESOLVE + ATTRIBUTE_VALUE_SEPARATOR + "true";

		public const string ACCOUNT_GUID = "acctguid";
		public const string CONTROLLER_GUID = "ctrlguid";
		public const string NODE_ID = "nodeid";
		private const int INITIAL_CAPACITY = 100;
		/// <summary>
		/// The same array instance is returned on every call to getCorrelationHeaderObjectArray; it
		/// holds only the global header name.
		/// </summary>
		private static readonly object[] CORRELATION_HEADER_OBJECT_ARRAY = { CORRELATION_GLOBAL_HEADER };
		/// <summary>
		/// Every constructor sets this to "*". addHeader uses this field, while parseHeaders splits
		/// on the HEADER_SEPARATOR constant.
		/// </summary>
		protected internal string headerSeparator;
		private StringBuilder stringBuilder;
		private ADMap<string, string> headers;
		private readonly ITransactionMonitor txMonitor;

		public static object[] getCorrelationHeaderObjectArray()
		{
			return CORRELATION_HEADER_OBJECT_ARRAY;
		}

		public CorrelationHeader()
		{
			stringBuilder = new StringBuilder(INITIAL_CAPACITY);
			headerSeparator = HEADER_SEPARATOR;
			txMonitor = TransactionMonitoringService.getTransactionMonitor();
		}

		/// <summary>
		/// The caller's builder is kept rather than copied. If it already has content, the first
		/// addHeader puts a separator after that content.
		/// </summary>
		public CorrelationHeader(StringBuilder stringBuilder)
		{
			this.stringBuilder = stringBuilder;
			headerSeparator = HEADER_SEPARATOR;
			txMonitor = TransactionMonitoringService.getTransactionMonitor();
		}

		/// <summary>
		/// Resolves the global transaction monitor and delegates to the two-argument constructor.
		/// </summary>
		public CorrelationHeader(string header) : this(header, TransactionMonitoringService.getTransactionMonitor())
		{
		}

		public CorrelationHeader(string header, ITransactionMonitor txMonitor)
		{
			// The map and the monitor must both be set before parseHeaders runs: parsing writes
			// into the map, and sanitizeHeader asks the monitor whether splitting is disabled.
			headers = new ADHashMap<string, string>();
			headerSeparator = HEADER_SEPARATOR;
			this.txMonitor = txMonitor;
			parseHeaders(header);
		}

		public CorrelationHeader(ITransactionMonitor txMonitor)
		{
			stringBuilder = new StringBuilder(INITIAL_CAPACITY);
			headerSeparator = HEADER_SEPARATOR;
			this.txMonitor = txMonitor;
		}

		private void parseHeaders(string aggregateHeader)
		{
			aggregateHeader = sanitizeHeader(aggregateHeader);
			IStringTokenizer headerTokenizer = StringOperations.createStringTokenizer(aggregateHeader, HEADER_SEPARATOR);
			while (headerTokenizer.hasMoreTokens())
			{
				// Each "*" token is split on "=". For example, "btid=5*guid=abc*async" yields
				// btid→"5", guid→"abc" and async→"". Only the first token after the key is stored
				// as its value.
				IStringTokenizer headerKeyValueTokenizer = StringOperations.createStringTokenizer(headerTokenizer.nextToken(), ATTRIBUTE_VALUE_SEPARATOR);
				string header = headerKeyValueTokenizer.nextToken();
				if (headerKeyValueTokenizer.hasMoreTokens()) {
					headers.put(header, headerKeyValueTokenizer.nextToken());
				} else {
					headers.put(header, "");
				}
			}
		}

		private string sanitizeHeader(string aggregateHeader)
		{
			if (isCorrelationSplitDisabled())
			{
				return aggregateHeader;
			}
			// Text that holds several values joined by ", " is cut down to the last one. For
			// example, "btid=1*guid=a, btid=2" becomes "btid=2". When the monitor disables
			// splitting, the text is parsed whole instead.
			string[] splitAggregate = StringRegexOperations.Split(aggregateHeader, ", ");
			if (splitAggregate != null)
			{
				aggregateHeader = splitAggregate[splitAggregate.Length - 1];
			}
		    return aggregateHeader;
		}

		/// <summary>
		/// Virtual so a subclass can decide about splitting without consulting the monitor.
		/// </summary>
		protected internal virtual bool isCorrelationSplitDisabled()
		{
			return txMonitor.isCorrelationSplitDisabled();
		}

		/// <summary>
		/// Returns the map field itself, so changes a caller makes to it are seen by this instance.
		/// </summary>
		public virtual ADMap<string, string> getAllHeaders()
		{
			return headers;
		}

		public virtual string getHeader(string attribute)
		{
			return headers.get(attribute);
		}

		public virtual void addHeader(string headerAttribute, string headerValue)
		{
			int currentStringLength = stringBuilder.Length;
			// Predicts the length after the append. For example, with "btid=5" (6 chars), adding
			// guid=abc gives 6+1+4+1+3=15. No separator is counted for the first pair.
			int newLength = currentStringLength + (currentStringLength == 0 ? 0 : headerSeparator.Length) + headerAttribute.Length + ATTRIBUTE_VALUE_SEPARATOR.Length + headerValue.Length;
			// The check runs before anything is appended, so when the exception is thrown the
			// builder still holds its previous text.
			if (newLength > txMonitor.getMaxCorrelationHeaderSize())
			{
				throw new CorrelationHeaderOverSizedException(stringBuilder.ToString(), headerAttribute + "=" + headerValue);
			}
			if (currentStringLength != 0)
			{
				stringBuilder.Append(headerSeparator);
			}
			stringBuilder.Append(headerAttribute).Append(ATTRIBUTE_VALUE_SEPARATOR).Append(headerValue);
		}

		public virtual void addHeader(string headerAttribute, StringBuilder headerValue)
		{
			// Converts the builder to a string and applies the same size check as the string
			// overload.
			addHeader(headerAttribute, headerValue.ToString());
		}

		public virtual string getHeaderString()
		{
			// Returns everything appended so far. This is an empty string if no pair was added to
			// a fresh builder.
			return stringBuilder.ToString();
		}
	}
}
