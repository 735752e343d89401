/*
 * Data objects and static lookup helpers for transaction monitoring. TopSummaryStatsItem carries
 * aggregated call statistics from one component to a target, and prints them with a derived
 * average. TransactionSnapshot carries one captured transaction with its exit calls and name:value
 * properties, and validate rejects negative durations and counts. TransactionEntryPointTypeHelper
 * builds a read-only map from entry point type name to its fields once, in its static constructor,
 * and most of its static queries read that map; TransactionExitPointTypeHelper does the same for
 * exit types to answer whether a call is synchronous. The two abstract bases hold shared settings:
 * an SLA and metric ids for business transactions, and enable flags for data gatherers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.clock;
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	/// <summary>
	/// One aggregated row of call statistics: how many calls went from fromComponentId to the
	/// target in toIdentifier, with total, minimum and maximum time, plus the snapshots that fed
	/// it. The accessors only read and write fields; the only derived value is the average in
	/// ToString.
	/// </summary>
	public class TopSummaryStatsItem:RalbevelSerializable,AlviRel.Utils.Wrappers.Serializable{
		
		private const long serialVersionUID = 1L;
		
		internal long id;
		
		internal string type;
		
		internal int rollupType;
		
		internal long fromComponentId;
		
		internal long startTime;
		
		internal string detailString;
		
		internal long detailStringId;
		
		internal int maxTime;
		
		internal int minTime;
		
		internal long totalTime;
		
		/// <summary>
		/// Divisor for the average printed by ToString; a count of 0 prints an average of 0 instead
		/// of dividing.
		/// </summary>
		internal int count;
		
		internal com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.TransactionFlowItemIdentifier toIdentifier;
		
		/// <summary>
		/// May be null; ToString then prints an empty snapshot list.
		/// </summary>
		internal string[] snapshotIds;
		
		internal string snapshotsMerged;
		private long applicationId;
		private long applicationComponentId;
		private long applicationComponentNodeId;
		public virtual long getId()
		{
			return this.id;
		}
		
		public virtual void  setId(long id)
		{
			this.id = id;
		}
		
		public virtual string getType()
		{
			return this.type;
		}
		
		public virtual void  setType(string type)
		{
			this.type = type;
		}
		
		public virtual long getFromComponentId()
		{
			return this.fromComponentId;
		}
		
		public virtual void  setFromComponentId(long fromComponentId)
		{
			this.fromComponentId = fromComponentId;
		}
		
		public virtual long getStartTime()
		{
			return this.startTime;
		}
		
		public virtual void  setStartTime(long startTime)
		{
			this.startTime = startTime;
		}
		
		public virtual string getDetailString()
		{
			return this.detailString;
		}
		
		public virtual void  setDetailString(string detailString)
		{
			this.detailString = detailString;
		}
		
		public virtual long getDetailStringId()
		{
			return this.detailStringId;
		}
		
		public virtual void  setDetailStringId(long detailStringId)
		{
			this.detailStringId = detailStringId;
		}
		
		public virtual int getMaxTime()
		{
			return this.maxTime;
		}
		
		public virtual void  setMaxTime(int maxTime)
		{
			this.maxTime = maxTime;
		}
		
		public virtual int getMinTime()
		{
			return this.minTime;
		}
		
		public virtual void  setMinTime(int minTime)
		{
			this.minTime = minTime;
		}
		
		public virtual long getTotalTime()
		{
			return this.totalTime;
		}
		
		public virtual void  setTotalTime(long totalTime)
		{
			this.totalTime = totalTime;
		}
		
		public virtual int getCount()
		{
			return this.count;
		}
		
		public virtual void  setCount(int count)
		{
			this.count = count;
		}
		
		public virtual com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.TransactionFlowItemIdentifier getToIdentifier()
		{
			return this.toIdentifier;
		}
		
		public virtual void  setToIdentifier(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.TransactionFlowItemIdentifier toIdentifier)
		{
			this.toIdentifier = toIdentifier;
		}
		
		public virtual string[] getSnapshotIds()
		{
			return this.snapshotIds;
		}
		
		public virtual void  setSnapshotIds(string[] snapshotIds)
		{
			this.snapshotIds = snapshotIds;
		}
		
		public virtual int getRollupType()
		{
			return this.rollupType;
		}
		
		public virtual void  setRollupType(int rollupType)
		{
			this.rollupType = rollupType;
		}
		
		public virtual long getApplicationId()
		{
			return this.applicationId;
		}
		
		public virtual void  setApplicationId(long applicationId)
		{
			this.applicationId = applicationId;
		}
		
		public virtual long getApplicationComponentId()
		{
			return this.applicationComponentId;
		}
		
		public virtual void  setApplicationComponentId(long applicationComponentId)
		{
			this.applicationComponentId = applicationComponentId;
		}
		
		public virtual long getApplicationComponentNodeId()
		{
			return this.applicationComponentNodeId;
		}
		
		public virtual void  setApplicationComponentNodeId(long applicationComponentNodeId)
		{
			this.applicationComponentNodeId = applicationComponentNodeId;
		}
		
		/// <summary>
		/// Builds a sample item from fixed constants with a resolved target identifier. With count
		/// 5 and total time 100, its ToString reports averageTime 20 (100 / 5).
		/// </summary>
		public static TopSummaryStatsItem getFakeSummaryEventItem()
		{
			TopSummaryStatsItem ssei = new TopSummaryStatsItem();
			ssei.setCount(5);
			ssei.setDetailString("Fake Detail String");
			// The start time is a fixed amount before the clock's current reading, so the sample's
			// timestamp moves with the time of the call.
			ssei.setStartTime(ClockUtils.getCurrentTime() - 200000);
			ssei.setTotalTime(100);
			ssei.setMaxTime(50);
			ssei.setMinTime(20);
			ssei.setType("HTTP");
			ssei.setRollupType(0);
			
			TransactionFlowItemIdentifier toIdentifier = new TransactionFlowItemIdentifier();
			// Marks the target as a component identifier, which ToString prints as
			// isResolved=true.
			toIdentifier.setComponentIdentifier(true);
			toIdentifier.setComponentId(9777);
			ssei.setToIdentifier(toIdentifier);
			
			return ssei;
		}
		
		public virtual string getSnapshotsMerged()
		{
			return this.snapshotsMerged;
		}
		
		public virtual void  setSnapshotsMerged(string snapshotsMerged)
		{
			this.snapshotsMerged = snapshotsMerged;
		}
		
		/// <summary>
		/// Builds a one-line summary. The average uses long integer division, so it truncates: a
		/// total of 101 over a count of 5 prints 20, not 20.2.
		/// </summary>
		public override System.String ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			
			builder.Append("TSS [ fromComponentId=").Append(fromComponentId)
				.Append(", toComponent=").Append(toIdentifier.getComponentId())
				.Append(", isResolved=").Append(toIdentifier.isComponentIdentifier())
				.Append(", unresolvedComponentId=").Append(toIdentifier.getUnresolvedBackendCallId())
				.Append(", type=").Append(type)
				.Append(", detail=").Append(detailString)
				.Append(", count=").Append(count)
				.Append(", timeTaken=").Append(totalTime)
				.Append(" ms, minTime=").Append(minTime)
				.Append("ms, maxTime=").Append(maxTime)
				.Append("ms, averageTime=").Append(count == 0 ? 0 : totalTime / count)
				.Append("ms, rollupType=").Append(rollupType)
				.Append(", timestamp=").Append(new System.DateTime(startTime))
				.Append(", snapshots=");
			// Each id is followed by ", ", so a non-empty list ends with a separator just before
			// the closing bracket; for ids {"a","b"} the tail reads "snapshots=a, b, ]".
			if (snapshotIds != null)
			{
				foreach(var snapshotId in snapshotIds)
				{
					builder.Append(snapshotId + ", ");
				}
			}
			builder.Append("]");
			return builder.ToString();
		}
	}
}
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    using com.alvirel.ee.util.version;
    using com.alvirel.ee.controller.api.constants;
    using com.alvirel.ee.util.enums;
    using com.alvirel.ee.util.collections;
    using com.alvirel.ee.util.csspecific.collections;
    /// <summary>
    /// Static-only lookup of entry point types; the private constructor keeps it from being
    /// instantiated.
    /// </summary>
    internal class TransactionEntryPointTypeHelper
	{
		/// <summary>
		/// Assigned once in the static constructor as an unmodifiable wrapper, so every static
		/// query reads the same fixed map.
		/// </summary>
		private static readonly ADMap<string, TypeFields> entryPointTypeToFields;
		/// <summary>
		/// Keys of the agent family to agent runtime table built in the static constructor.
		/// </summary>
		public const string JAVA_AGENT = "javaAgent";
		public const string DOT_NET_AGENT = "dotNetAgent";
		public const string PHP_AGENT = "phpAgent";
		public const string NODEJS_AGENT = "nodeJsAgent";
		public const string OLD_NATIVE_AGENT = "oldNativeAgent";
		public const string NATIVE_AGENT = "nativeAgent";
		public const string PYTHON_AGENT = "pythonAgent";
		public const string RUBY_AGENT = "rubyAgent";
		
		/// <summary>
		/// Runs before any static member is used, so every query sees a filled map. It builds a
		/// table from agent family key to the agent types that belong to it, hands a fresh map and
		/// that table to the language-specific setTypeFieldsFromAnnotation, and then wraps the
		/// result as unmodifiable.
		/// </summary>
		static TransactionEntryPointTypeHelper()
		{
			ADMap<string, ADHashSet<AgentType>> relevantAgentRuntimes = new ADHashMap<string, ADHashSet<AgentType>>();
			
			var javaRelevantAgentRuntimes = new ADHashSet<AgentType>();
			javaRelevantAgentRuntimes.add(AgentType.APP_AGENT);
			relevantAgentRuntimes.put(JAVA_AGENT, javaRelevantAgentRuntimes);
			
			var dotNetRelevantAgentRuntimes = new ADHashSet<AgentType>();
			dotNetRelevantAgentRuntimes.add(AgentType.DOT_NET_APP_AGENT);
			relevantAgentRuntimes.put(DOT_NET_AGENT, dotNetRelevantAgentRuntimes);
			
			var phpRelevantAgentRuntimes = new ADHashSet<AgentType>();
			phpRelevantAgentRuntimes.add(AgentType.PHP_APP_AGENT);
			relevantAgentRuntimes.put(PHP_AGENT, phpRelevantAgentRuntimes);
			
			var nodeJSRelevantAgentRuntimes = new ADHashSet<AgentType>();
			nodeJSRelevantAgentRuntimes.add(AgentType.NODEJS_APP_AGENT);
			relevantAgentRuntimes.put(NODEJS_AGENT, nodeJSRelevantAgentRuntimes);
			
			var oldNativeWebRelevantAgentRuntimes = new ADHashSet<AgentType>();
			oldNativeWebRelevantAgentRuntimes.add(AgentType.NATIVE_APP_AGENT);
			relevantAgentRuntimes.put(OLD_NATIVE_AGENT, oldNativeWebRelevantAgentRuntimes);
			
			// The native key groups five agent types in one set, where every other key here maps
			// to a single agent type.
			var nativeAndWebServerWebRelevantAgentRuntimes = new ADHashSet<AgentType>();
			nativeAndWebServerWebRelevantAgentRuntimes.add(AgentType.NATIVE_SDK);
			nativeAndWebServerWebRelevantAgentRuntimes.add(AgentType.NATIVE_DYNAMIC);
			nativeAndWebServerWebRelevantAgentRuntimes.add(AgentType.NATIVE_WEB_SERVER);
			nativeAndWebServerWebRelevantAgentRuntimes.add(AgentType.GOLANG_SDK);
			nativeAndWebServerWebRelevantAgentRuntimes.add(AgentType.WMB_AGENT);
			
			relevantAgentRuntimes.put(NATIVE_AGENT, nativeAndWebServerWebRelevantAgentRuntimes);
			
			var pythonRelevantAgentRuntimes = new ADHashSet<AgentType>();
			pythonRelevantAgentRuntimes.add(AgentType.PYTHON_APP_AGENT);
			relevantAgentRuntimes.put(PYTHON_AGENT, pythonRelevantAgentRuntimes);
			
			var rubyRelevantAgentRuntimes = new ADHashSet<AgentType>();
			rubyRelevantAgentRuntimes.add(AgentType.RUBY_APP_AGENT);
			relevantAgentRuntimes.put(RUBY_AGENT, rubyRelevantAgentRuntimes);
			
			// Filled by the language-specific call below before it is wrapped; the helper keeps no
			// reference to the unwrapped map.
			var typeList = new ADHashMap<string, TypeFields>();
			TransactionEntryPointTypeHelperLanguageSpecific.setTypeFieldsFromAnnotation(typeList, relevantAgentRuntimes);
			
			entryPointTypeToFields = CollectionHelper.unmodifiableMap(typeList);
		}
		
		private TransactionEntryPointTypeHelper()
		{
		}
		
		/// <summary>
		/// Returns the map's keys, the set of recognised entry point type names.
		/// </summary>
		public static ADHashSet<string> getTransactionEntryPointTypes()
		{
			return CollectionHelper.getAllKeys(entryPointTypeToFields);
		}
		
		/// <summary>
		/// Builds the key set on each call just to read its size.
		/// </summary>
		public static int getNumberOfTransactionEntryPointTypes()
		{
			return CollectionHelper.getAllKeys(entryPointTypeToFields).Count;
		}
		
		public static String getDefaultLegacyType()
		{
			
			return TransactionEntryPointTypeHelperLanguageSpecific.getDefaultLegacyType();
		}
		
		/// <summary>
		/// Checks the key first, so an unknown type returns false instead of reading fields from a
		/// missing entry.
		/// </summary>
		public static bool isAutoDiscoveryEnabled(String entryPointType)
		{
			return (entryPointTypeToFields.containsKey(entryPointType) && entryPointTypeToFields.get(entryPointType).isAutoDiscoveryEnabled);
		}
		
		/// <summary>
		/// Tests null before the map lookup, so null returns false without touching the map.
		/// </summary>
		public static bool isLegacyType(String entryPointType)
		{
			return (entryPointType != null && entryPointTypeToFields.containsKey(entryPointType) && entryPointTypeToFields.get(entryPointType).isLegacyType);
		}

		public static bool isValidType(String entryPointType)
		{
			return entryPointTypeToFields.containsKey(entryPointType);
		}
		
		/// <summary>
		/// Returns an unmodifiable view so callers cannot change the set shared by the stored
		/// fields. An unknown type returns null, so callers must check before use.
		/// </summary>
		public static ADHashSet<AgentType> getRelevantAgentRuntimes(String entryPointType)
		{
			return entryPointTypeToFields.containsKey(entryPointType) ?
				CollectionHelper.unmodifiableSet(entryPointTypeToFields.get(entryPointType).relevantAgentTypes) :
				null;
		}

		/// <summary>
		/// Returns the type's minimum agent version, or null for an unknown type.
		/// </summary>
		public static AgentVersion getSupportedVersion(String entryPointType)
		{
			return entryPointTypeToFields.containsKey(entryPointType) ? entryPointTypeToFields.get(entryPointType).supportedVersion : null;
		}
		
		/// <summary>
		/// Maps an agent type to the entry point type used for its default transaction. A null
		/// argument or any agent type without a case falls to default and throws; for example
		/// GOLANG_SDK and WMB_AGENT belong to the native runtime set built above but have no case
		/// here.
		/// </summary>
		public static String getEntryPointTypeForDefaultTransaction(AgentType? agentType)
		{
			string entryPointType = null;
			switch (agentType)
			{
					
				case AgentType.APP_AGENT:
					entryPointType = TransactionEntryPointTypeString.POJO;
					break;
				case AgentType.DOT_NET_APP_AGENT:
					entryPointType = TransactionEntryPointTypeString.POCO;
					break;
				case AgentType.PHP_APP_AGENT:
					entryPointType = TransactionEntryPointTypeString.PHP_CLI;
					break;
				case AgentType.NODEJS_APP_AGENT:
					entryPointType = TransactionEntryPointTypeString.NODEJS_WEB;
					break;
				case AgentType.PYTHON_APP_AGENT:
					entryPointType = TransactionEntryPointTypeString.PYTHON_WEB;
					break;
				// Three native agent types share one default, so adding another native type here
				// needs only one more case label.
				case AgentType.NATIVE_APP_AGENT:
				case AgentType.NATIVE_SDK:
				case AgentType.NATIVE_DYNAMIC:
					// clubbing Native AppAgent with Native SDK & Dynamic to use default of Native.
					entryPointType = TransactionEntryPointTypeString.NATIVE;
					break;
				// The web server agent gets the web default, not the native one used by the three
				// cases above.
				case AgentType.NATIVE_WEB_SERVER:
					// clubbing Native WebServer Agent explicitly with Web entrypoints
					entryPointType = TransactionEntryPointTypeString.WEB;
					break;
				case AgentType.RUBY_APP_AGENT:
					entryPointType = TransactionEntryPointTypeString.RUBY_RAILS;
					break;
				default:
					throw new System.ArgumentException("Invalid agentType argument: " + agentType +
						" - please correct or map agent type to a default entry point type.");
			}
			return entryPointType;
		}
		
		/// <summary>
		/// An unknown type returns false. For a known type, the given version is compared with the
		/// type's minimum through greaterOrEqualsTo, so a version equal to the minimum counts as
		/// supported.
		/// </summary>
		public static bool isSupportedVersion(string entryPointType, AgentVersion agentVersion)
		{
			if (entryPointTypeToFields.containsKey(entryPointType))
			{
				AgentVersion minSupportedVersion = entryPointTypeToFields.get(entryPointType).supportedVersion;
				return agentVersion.greaterOrEqualsTo(minSupportedVersion);
			}
			return false;
		}
		
		/// <summary>
		/// Fixed per-type record: every field is readonly and set only by the constructor.
		/// relevantAgentTypes keeps the set it was given, which is why getRelevantAgentRuntimes
		/// wraps it before returning it.
		/// </summary>
		public class TypeFields
		{
			internal readonly bool isAutoDiscoveryEnabled;
			internal readonly bool isLegacyType;
			internal readonly ADHashSet<AgentType> relevantAgentTypes;
			internal readonly AgentVersion supportedVersion;
			
			internal TypeFields(bool isAutoDiscoveryEnabled,
							  bool isLegacyType,
							  ADHashSet<AgentType> relevantAgentTypes,
			                  AgentVersion supportedVersion)
			{
				this.isAutoDiscoveryEnabled = isAutoDiscoveryEnabled;
				this.isLegacyType = isLegacyType;
				this.relevantAgentTypes = relevantAgentTypes;
				this.supportedVersion = supportedVersion;
			}
		}
	}
}
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	using com.alvirel.ee.util.enums;
	/// <summary>
	/// Converts between entry point enum values and their names; null passes through as null in
	/// both directions.
	/// </summary>
	internal class TransactionEntryPointTypeStringHelper
	{
		public static TransactionEntryPointType? getEnum(String entryType)
		{
			if (entryType == null)
			{
				return null;
			}
			return EnumHelper.getEnum<TransactionEntryPointType?>(typeof(TransactionEntryPointType), entryType);
		}
		
		public static String getString(TransactionEntryPointType? entryType)
		{
			// The enum value is passed both as its int and as the nullable value so EnumHelper can
			// resolve the name.
			return entryType == null?null:EnumHelper.getName<TransactionEntryPointType>((int) entryType.Value, entryType);
		}
	}
}
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	using com.alvirel.ee.util.enums;
	using com.alvirel.ee.util.csspecific.collections;
	
    /// <summary>
    /// Answers whether an exit point type is synchronous from a name-keyed map filled once in the
    /// static constructor. Names missing from the map count as synchronous.
    /// </summary>
    internal class TransactionExitPointTypeHelper
	{
		/// <summary>
		/// Initialised at declaration, so it already exists when the static constructor adds
		/// entries to it.
		/// </summary>
		private static readonly ADMap<string, TypeFields> typeNameVsTypeFields = new ADHashMap<string, TypeFields>();
		private TransactionExitPointTypeHelper()
		{
            
        }
		/// <summary>
		/// Named booleans so each TypeFields(...) call below reads as sync or async instead of a
		/// bare true or false.
		/// </summary>
		private const bool SYNC = true;
		private const bool ASYNC = false;
		
		/// <summary>
		/// Registers enum names and some literal names, then lets the language-specific class add
		/// its generic exit types to the same map.
		/// </summary>
		static TransactionExitPointTypeHelper()
		{
			typeNameVsTypeFields.put(EnumHelper.getNameForEnumConstant<TransactionExitPointType>((int) TransactionExitPointType.JMS, TransactionExitPointType.JMS), new TypeFields(ASYNC));
			typeNameVsTypeFields.put(EnumHelper.getNameForEnumConstant<TransactionExitPointType>((int) TransactionExitPointType.CUSTOM_ASYNC, TransactionExitPointType.CUSTOM_ASYNC), new TypeFields(ASYNC));
			typeNameVsTypeFields.put(EnumHelper.getNameForEnumConstant<TransactionExitPointType>((int) TransactionExitPointType.TIBCO_ASYNC, TransactionExitPointType.TIBCO_ASYNC), new TypeFields(ASYNC));
			// These four keys are literal strings rather than enum names, so a lookup must match
			// them exactly, including case and spaces; two are registered as asynchronous and two
			// as synchronous.
			typeNameVsTypeFields.put("Amazon SQS", new TypeFields(ASYNC));
			typeNameVsTypeFields.put("Azure Service Bus", new TypeFields(ASYNC));
			typeNameVsTypeFields.put("Amazon S3", new TypeFields(SYNC));
			typeNameVsTypeFields.put("Amazon SNS", new TypeFields(SYNC));
			
			// Added to give custom configurations for .Net Message Queue types.
			typeNameVsTypeFields.put(EnumHelper.getNameForEnumConstant<TransactionExitPointType>((int) TransactionExitPointType.DOTNETMessaging, TransactionExitPointType.DOTNETMessaging), new TypeFields(ASYNC));
			typeNameVsTypeFields.put(EnumHelper.getNameForEnumConstant<TransactionExitPointType>((int) TransactionExitPointType.RABBITMQ, TransactionExitPointType.RABBITMQ), new TypeFields(ASYNC));
			typeNameVsTypeFields.put(EnumHelper.getNameForEnumConstant<TransactionExitPointType>((int) TransactionExitPointType.MSMQ, TransactionExitPointType.MSMQ), new TypeFields(ASYNC));
			
			TransactionExitPointTypeHelperLanguageSpecific.addGenericExitPointTypesToMap(typeNameVsTypeFields);
		}
		
		/// <summary>
		/// The map returns null for a name with no entry, which yields SYNC; so any name never put
		/// into the map reports true, and only registered asynchronous names report false.
		/// </summary>
		public static bool isSynchronous(String exitPointType)
		{
			TypeFields tf = typeNameVsTypeFields.get(exitPointType);
			
			if (tf == null)
			{
				return SYNC; // default
			}
			
			return tf.synchronous;
		}
		
		/// <summary>
		/// Immutable holder for one exit type's synchronous flag.
		/// </summary>
		public class TypeFields
		{
			internal readonly bool synchronous;
  
			internal TypeFields(bool synchronous)
			{
				this.synchronous = synchronous;
            }
        }
	}
}
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	/// <summary>
	/// Plain name constants for exit point types; the class has no other members.
	/// </summary>
	internal class TransactionExitPointTypeNames
	{
		public const string COHERENCE = "Coherence";
		public const string EHCACHE = "EHCache";
		public const string MEMCACHE = "Memcache";
		public const string DANGA_MEMCACHE = "DangaMemcache";
		public const string MONGO_DB = "MongoDB";
		public const string REDIS = "REDIS";
		public const string SAP = "SAP";
		public const string LDAP = "LDAP";
		public const string RABBIT_MQ = "RABBIT_MQ";
		public const string THRIFT = "THRIFT";
		public const string CASSANDRA = "CASSANDRA";
		public const string RMI = "RMI";
	}
}
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    using System;
	using System.Collections.Generic;
	using System.Text;
	using com.alvirel.ee.util.collections;
	using com.alvirel.ee.util.stringop;
	
	/// <summary>
	/// One captured transaction: ids, timing, call chain, error state, exit calls and properties.
	/// Call validate before relying on the numeric fields, and use the string property methods to
	/// move properties to and from the name:value; form.
	/// </summary>
	public class TransactionSnapshot:APersistentObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		/// <summary> The guid for this snapshot.</summary>
		private System.String snapshotGuid;
		/// <summary> The guid of the session associated with this snapshot.</summary>
		private System.String sessionGuid;
		/// <summary> The application node ID.</summary>
		private long applicationNodeId;
		/// <summary> The application component ID.</summary>
		private long applicationComponentId;
		
		// Include this for parent child distinction
		/// <summary>Business transaction</summary>
		private long businessTransactionId;
		
		// The start time.
		private long startTime;
		
		// The time taken in milli seconds.
		private int timeTakenInMilliSecs;
		
		// Whether this is the first txn in the call chain
		private bool firstInChain;
		
		// The call chain.
		private System.String callChain;
		
		// whether any error occurred or not as a result of executing this transaction
		// this will be set when an error occurs regardless of the Exception being handled in code
		private bool errorOccured;

        //For any error due to which the transaction could not be profiled 
        private String errorDetail;

        // transaction properties in semicolon delimited name:value format
        private NameValuePair[] transactionProperties;

        /// <summary>
        /// Printed by ToString as "seq:".
        /// </summary>
        private System.String snapshotExitSequence;

        /// <summary>Detailed information associated with this transcation.</summary>
        private SnapshotExitCall[] snapshotExitCalls;

        /// <summary>
        /// Tueprint for new transaction data.
        /// </summary>
        private TransactionSnapshotData data;

        //reason for snapshot like pagecomponent custom errors etc
        private String reason;
        
        //single occurence policy name
        private String policy;

        /// <summary>
        /// Kept and returned as given; this class does nothing else with it.
        /// </summary>
        private int localID;

        private bool exitCallsDataTruncated;

        private String exitCallsDataTruncationMessage;

	    private bool delayedSnapshot;

	    /// <summary>
	    /// validate rejects a negative offset.
	    /// </summary>
	    private int offsetFromStart; // In Milliseconds
		
		
		/// <summary>
		/// Throws ArgumentException at the first negative value found, checking in this order: the
		/// snapshot's time taken, its offset, then each exit call's time taken and error count. If
		/// nothing throws it returns true, so it never returns false. Each message embeds this
		/// snapshot's ToString, including every exit call.
		/// </summary>
		public virtual bool validate()
		{
			if (timeTakenInMilliSecs < 0)
			{
				throw new System.ArgumentException("Negative value for 'timeTakenInMillis' for Snapshot: " + this);
			}
            if (offsetFromStart < 0)
            {
                throw new System.ArgumentException("Negative value for 'OffsetFromStart' for Snapshot: " + this);
            }
			// A null exit call array has no exit calls to check.
			foreach(SnapshotExitCall exitCall in snapshotExitCalls ?? new SnapshotExitCall[0])
			{
				// Exit calls are checked in array order, so the first negative one stops the
				// check.
				if (exitCall.getTimeTakenInMillis() < 0)
				{
					throw new System.ArgumentException("Negative value for 'timeTakenInMillis' for Snapshot exit call: " + this);
				}
				if (exitCall.getErrorCount() < 0)
				{
					throw new System.ArgumentException("Negative value for 'ErrorCount' for Snapshot exit call: " + this);
				}
            }
            return true;
        }
		
		/// <summary>
		/// Writes a one-line header and then puts each exit call on its own line. The capacity of
		/// 100 only sizes the buffer at the start and does not limit the output.
		/// </summary>
		public override System.String ToString()
		{
			var builder = new System.Text.StringBuilder(100);
			builder
				.Append("id:").Append(getId())
				.Append(" guid:").Append(snapshotGuid)
				.Append(" bt:").Append(businessTransactionId)
				.Append(" component:").Append(applicationComponentId)
				.Append(" node").Append(applicationNodeId)
				.Append(" timeTaken:").Append(timeTakenInMilliSecs)
				.Append(" callChain:").Append(callChain)
				.Append(" seq:").Append(snapshotExitSequence)
				.Append(" data:" + (data != null ? data.ToString() : null));
			
			if (snapshotExitCalls != null)
			{
				foreach(SnapshotExitCall exitCall in snapshotExitCalls)
				{
					builder.AppendLine().Append(exitCall);
				}
			}
			return builder.ToString();
		}
		
		public virtual System.String getReason()
		{
			return reason;
		}

        public virtual bool isExitCallsDataTruncated()
        {
            return exitCallsDataTruncated;
        }

        public virtual void setExitCallsDataTruncated(bool exitCallsDataTruncated)
        {
            this.exitCallsDataTruncated = exitCallsDataTruncated;
        }

        public virtual String getExitCallsDataTruncationMessage()
        {
            return exitCallsDataTruncationMessage;
        }

        public virtual void setExitCallsDataTruncationMessage(String exitCallsDataTruncationMessage)
        {
            this.exitCallsDataTruncationMessage = exitCallsDataTruncationMessage;
        }
		
		public virtual void  setReason(System.String reason)
		{
			this.reason = reason;
		}
		
		public virtual bool isFirstInChain()
		{
			return this.firstInChain;
		}
		
		public virtual void  setFirstInChain(bool firstInChain)
		{
			this.firstInChain = firstInChain;
		}
		
		public virtual System.String getSnapshotGuid()
		{
			return this.snapshotGuid;
		}
		
		public virtual void  setSnapshotGuid(System.String snapshotGuid)
		{
			this.snapshotGuid = snapshotGuid;
		}
		
		public virtual System.String getSessionGuid()
		{
			return this.sessionGuid;
		}
		
		public virtual void  setSessionGuid(System.String sessionGuid)
		{
			this.sessionGuid = sessionGuid;
		}
		
		public virtual long getApplicationNodeId()
		{
			return this.applicationNodeId;
		}
		
		public virtual void  setApplicationNodeId(long applicationNodeId)
		{
			this.applicationNodeId = applicationNodeId;
		}
		
		public virtual long getBusinessTransactionId()
		{
			return businessTransactionId;
		}
		
		public virtual void  setBusinessTransactionId(long businessTransactionId)
		{
			this.businessTransactionId = businessTransactionId;
		}
		
		public virtual long getStartTime()
		{
			return startTime;
		}
		
		public virtual void  setStartTime(long startTime)
		{
			this.startTime = startTime;
		}
		
		public virtual int getTimeTakenInMilliSecs()
		{
			return timeTakenInMilliSecs;
		}
		
		public virtual void  setTimeTakenInMilliSecs(int timeTakenInMilliSecs)
		{
			this.timeTakenInMilliSecs = timeTakenInMilliSecs;
		}
		
		public virtual TransactionSnapshotData getData()
		{
			return data;
		}
		
		public virtual void  setData(TransactionSnapshotData data)
		{
			this.data = data;
		}
		
		public virtual System.String getCallChain()
		{
			return callChain;
		}
		
		public virtual void  setCallChain(System.String callChain)
		{
			this.callChain = callChain;
		}
		
		public virtual System.String getSnapshotExitSequence()
		{
			return snapshotExitSequence;
		}
		
		public virtual void  setSnapshotExitSequence(System.String snapshotExitSequence)
		{
			this.snapshotExitSequence = snapshotExitSequence;
		}
		
		public virtual bool isErrorOccured()
		{
			return errorOccured;
		}
		
		public virtual void  setErrorOccured(bool errorOccured)
		{
			this.errorOccured = errorOccured;
		}
		
		public virtual System.String getErrorDetail()
		{
			return errorDetail;
		}
		
		public virtual void  setErrorDetail(System.String errorDetail)
		{
			this.errorDetail = errorDetail;
		}
		
		public virtual SnapshotExitCall[] getSnapshotExitCalls()
		{
			return snapshotExitCalls;
		}
		
		public virtual void  setSnapshotExitCalls(SnapshotExitCall[] snapshotExitCalls)
		{
			this.snapshotExitCalls = snapshotExitCalls;
		}
		
		public virtual long getApplicationComponentId()
		{
			return applicationComponentId;
		}
		
		public virtual void  setApplicationComponentId(long applicationComponentId)
		{
			this.applicationComponentId = applicationComponentId;
		}
		
		/// <summary>
		/// Joins the properties as name:value; with a trailing semicolon after each; for example
		/// pairs (a,1) and (b,"") give "a:1;b:;". A null array gives an empty string, never null.
		/// </summary>
		public virtual System.String getTransactionPropertiesAsString()
		{
			System.String propertyString = "";
			if (getTransactionProperties() != null)
			{
				foreach(NameValuePair property in getTransactionProperties())
				{
					propertyString += property.getName() + ":" + property.getValue() + ";";
				}
			}
			return propertyString;
		}
		
		/// <summary>
		/// Parses the form made by getTransactionPropertiesAsString. Null, empty or whitespace-only
		/// input sets an empty array, not null, so the getter returns a non-null array after this
		/// call.
		/// </summary>
		public virtual void  setTransactionPropertiesFromString(System.String propStr)
		{
			if (propStr == null || propStr.Trim().Length == 0)
			{
				setTransactionProperties(new NameValuePair[0]);
				return ;
			}
			System.Collections.Generic.List<NameValuePair> props = new System.Collections.Generic.List<NameValuePair>();
			System.String[] pair;
			// Splits on ';' first and then each piece on ':'. The first part becomes the name and
			// the second part the value, so "a:1;b" gives (a,1) and (b,""). Any parts after the
			// second colon are not kept: "u:x:y" stores value "x".
			System.String[] propArr = StringRegexOperations.Split(propStr, ";");
			foreach(System.String p in propArr)
			{
				pair = StringRegexOperations.Split(p, ":");
				NameValuePair property = new NameValuePair();
				property.setName(pair[0]);
				if (pair.Length == 1)
					property.setValue("");
				else
					property.setValue(pair[1]);
				props.Add(property);
			}
			// Copies the list into an array sized to the number of parsed pieces before storing
			// it.
			NameValuePair[] propertyListArray = CollectionHelper.collectionToArray(props, new NameValuePair[props.Count]);
			setTransactionProperties(propertyListArray);
		}
		
		public virtual NameValuePair[] getTransactionProperties()
		{
			return transactionProperties;
		}
		
		public virtual void  setTransactionProperties(NameValuePair[] transactionProperties)
		{
			this.transactionProperties = transactionProperties;
		}
		
		public virtual int getLocalID()
		{
			return localID;
		}
		
		public virtual void  setLocalID(int localID)
		{
			this.localID = localID;
		}

        public virtual System.String getPolicy()
		{
			return this.policy;
		}
		
		public virtual void  setPolicy(System.String policy)
		{
			this.policy = policy;
		}

	    /// <summary>
	    /// Only stores the flag and gives it back; nothing in this class reads it.
	    /// </summary>
	    public virtual bool isDelayedSnapshot()
	    {
            return delayedSnapshot;
	    }

	    public virtual void setDelayedSnapshot(bool delayedSnapshot)
	    {
            this.delayedSnapshot = delayedSnapshot;
	    }

	    public virtual int getOffsetFromStart()
	    {
            return offsetFromStart;
	    }

	    public virtual void setOffsetFromStart(int offsetFromStart)
	    {
            this.offsetFromStart = offsetFromStart;
	    }
    }
}
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	/// <summary>
	/// Base for business transaction config: an SLA and an array of metric ids.
	/// </summary>
	public abstract class ABusinessTransactionObject:AAppConfigObject
	{
		
		private const long serialVersionUID = 1L;
		
		/// <summary>Service level agreement associated to this biz transaction.</summary>
		private SLA sla;
		
		private long[] metrics;
		
		public virtual SLA getSla()
		{
			return sla;
		}
		
		public virtual void  setSla(SLA sla)
		{
			this.sla = sla;
		}
		
		/// <summary>
		/// Returns a new SLA on each call, so a caller can change its copy without affecting other
		/// callers. It sets two thresholds, each built from a pair of constants: one for average
		/// response time and one for errors per minute.
		/// </summary>
		public static SLA getDefaultSLA()
		{
			SLA sla = new SLA();
			sla.setAverageResponseTimeThreshold(new Threshold((int?)15000, (int?)30000));
			sla.setErrorsPerMinuteThreshold(new Threshold((int?)20, (int?)100));
			
			return sla;
		}
		
		public virtual long[] getMetrics()
		{
			return this.metrics;
		}
		
		public virtual void  setMetrics(long[] metrics)
		{
			this.metrics = metrics;
		}
	}
}
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	/// <summary>
	/// Base for data gatherer config, holding three independent flags.
	/// </summary>
	public abstract class ADataGathererConfig:AAppConfigObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		
		private const long serialVersionUID = 1L;
		
		/// <summary>
		/// When there is a new BT this flag is used to decide if BT can be attached to the component
		/// If true, new BT is attached.
		/// Else, it is not attached. Only manual detection allows component-BT attachment
		/// </summary>
		private bool attachToNewDiscoveredBTs;
		
		/// <summary>
		/// Kept apart from enabledForAnalytics, so a gatherer can be on for one use and off for the
		/// other.
		/// </summary>
		private bool enabledForApm;
		
		private bool enabledForAnalytics;
		
		public virtual bool isAttachToNewDiscoveredBTs()
		{
			return attachToNewDiscoveredBTs;
		}
		
		public virtual void  setAttachToNewDiscoveredBTs(bool attachToNewDiscoveredBTs)
		{
			this.attachToNewDiscoveredBTs = attachToNewDiscoveredBTs;
		}
		
		public virtual bool isEnabledForApm()
		{
			return this.enabledForApm;
		}
		
		public virtual void  setEnabledForApm(bool enabledForApm)
		{
			this.enabledForApm = enabledForApm;
		}
		
		public virtual bool isEnabledForAnalytics()
		{
			return this.enabledForAnalytics;
		}
		
		public virtual void  setEnabledForAnalytics(bool enabledForAnalytics)
		{
			this.enabledForAnalytics = enabledForAnalytics;
		}
	}
}
