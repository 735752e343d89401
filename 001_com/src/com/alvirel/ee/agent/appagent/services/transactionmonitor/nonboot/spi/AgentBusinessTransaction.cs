/*
 * Holds the agent's view of one business transaction. Its identity (component id, entry point
 * type, internal name, match criteria) is fixed at construction, while its registration id and its
 * settings (data gatherers, async ids, SQL parameter collection, CPU capture, in-flight slow
 * detection) are set later. Instances are converted to and from the controller's
 * BusinessTransaction DTO through toDTO, convertToDTO and convertFromDTO. toDTO also attaches a
 * match-point rule to this instance's MatchCriteria, choosing between the instance's custom rule
 * and an auto-discovery rule held in a static field shared by all instances. An id of zero means
 * not yet registered. Each instance also takes a process-wide increasing segment id when it is
 * created.
 */
using System;
using System.Collections.Generic;
using System.Text;

using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public class AgentBusinessTransaction
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.AgentBusinessTransaction");

		private readonly string entryPointType;
		private readonly string internalName;
		private readonly MatchCriteria matchCriteria;
		private readonly long componentId;
		/// <summary>
		/// Registration id held in a volatile long; zero means unregistered (see isRegistered), and
		/// Equals treats a zero id on the other object as matching any id.
		/// </summary>
		private IAgentVolatileLong id = new AgentVolatileLongImpl();
		private long[] dataGatherers;
		/// <summary>
		/// Set form of dataGatherers for membership checks; rebuilt every time setDataGatherers is
		/// called, so the array and the set stay in step.
		/// </summary>
		private ADHashSet<long?> dataGathererSet;
		private BTPerformanceDataHolder performanceDataHolder;
		private CustomMatchPointDefinition customMatchPointRule = null;
		/// <summary>
		/// Static, so one rule applies to every instance; toDTO falls back to it when no custom
		/// rule is used.
		/// </summary>
		private static IMatchPointRule javaAutoDiscoveryRule = null;
		private bool captureCPUTime;
		private IList<ComponentLink> callerChain;

		/// <summary>
		/// Creates an unregistered transaction (id 0) with CPU time capture on; the other
		/// constructors leave captureCPUTime at its default of false.
		/// </summary>
		public AgentBusinessTransaction(long componentId, string entryPointType, string internalName, MatchCriteria matchCriteria, BTPerformanceDataHolder performanceDataHolder)
		{
			setId(0);
			this.componentId = componentId;
			this.entryPointType = entryPointType;
			this.internalName = internalName;
			this.matchCriteria = matchCriteria;
			this.performanceDataHolder = performanceDataHolder;
			this.captureCPUTime = true;
		}

		/// <summary>
		/// Builds a transaction known only by id, with no name, entry point type or match criteria
		/// and a component id of -1.
		/// </summary>
		public AgentBusinessTransaction(long id, BTPerformanceDataHolder performanceDataHolder)
		{
			this.id.set(id);
			this.componentId = -1;
			this.entryPointType = null;
			this.internalName = null;
			this.matchCriteria = null;
			this.performanceDataHolder = performanceDataHolder;
		}

		public AgentBusinessTransaction(long componentId, string entryPointType, long id, string internalName, MatchCriteria matchCriteria, BTPerformanceDataHolder performanceDataHolder)
		{
			this.componentId = componentId;
			this.entryPointType = entryPointType;
			this.id.set(id);
			this.internalName = internalName;
			this.matchCriteria = matchCriteria;
			this.performanceDataHolder = performanceDataHolder;
		}

		/// <summary>
		/// Leaves the id at the volatile long's initial value and performanceDataHolder unset until
		/// setPerformanceDataHolder is called; match criteria start as a fresh empty MatchCriteria.
		/// </summary>
		public AgentBusinessTransaction(long componentID, string entryPointType, string internalName)
		{
			this.componentId = componentID;
			this.entryPointType = entryPointType;
			this.internalName = internalName;
			this.matchCriteria = new MatchCriteria();
		}

		public virtual long getComponentId()
		{
			return componentId;
		}

		public virtual string getEntryPointType()
		{
			return entryPointType;
		}
		
		public virtual MatchCriteria getMatchCriteria()
		{
			return matchCriteria;
		}

		public virtual string getInternalName()
		{
			return internalName;
		}

		/// <summary>
		/// With no internal name only the id's string form is returned; otherwise the name is
		/// followed by the id text in square brackets.
		/// </summary>
		public virtual string getDisplayName()
		{
			if (internalName == null)
			{
				return Convert.ToString(id);
			}
			else
			{
				return internalName + "[" + Convert.ToString(id) + "]";
			}
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("Business Transaction [").Append(getDisplayName()).Append("] Entry Point Type [".ToString()).Append(this.entryPointType).Append("] Component ID [".ToString()).Append(this.componentId).Append("]");

			return builder.ToString();
		}

		public virtual void setId(long id)
		{
			this.id.set(id);
		}

		public virtual long getId()
		{
			return this.id.get();
		}

		public virtual BTPerformanceDataHolder getPerformanceDataHolder()
		{
			return this.performanceDataHolder;
		}

		public virtual void setPerformanceDataHolder(BTPerformanceDataHolder performanceDataHolder)
		{
			this.performanceDataHolder = performanceDataHolder;
		}

		/// <summary>
		/// Copies identity fields into a new DTO, then chooses a match rule. If a match rule
		/// already exists and a custom rule is set, the custom rule's id is copied in, and its
		/// match-point rule too when that has a non-empty rule id. If there is no existing match
		/// rule but the transaction is marked for re-registration, the whole custom rule is set. In
		/// every other case the static auto-discovery rule, when present, replaces the match rule
		/// with id 0.
		/// </summary>
		public virtual BusinessTransaction toDTO()
		{
			BusinessTransaction dto = new BusinessTransaction();
			dto.setId(this.id.get());
			dto.setInternalName(this.internalName);
			dto.setMatchCriteria(this.matchCriteria);
			dto.setComponentId(this.componentId);
			dto.setEntryPointTypeString(this.entryPointType);
			dto.setBackground(AgentBusinessTransactionUtil.isMarkedBackgroundByRule(this));

			// These changes go to this instance's own MatchCriteria, the object handed to the DTO
			// just above, so they persist after the call.
			if (this.matchCriteria != null)
			{
				if (this.matchCriteria.getMatchRule() != null && this.customMatchPointRule != null)
				{
					this.matchCriteria.getMatchRule().setId(this.customMatchPointRule.getId());
					IMatchPointRule customMPrule = this.customMatchPointRule.getMatchPointRule();
					if (StringOperations.isNotEmpty(customMPrule.getRuleId()))
					{
						this.matchCriteria.getMatchRule().setMatchPointRule(customMPrule);
						logger.Debug($"Added ruleID : {customMPrule.getRuleId()} to the bt : {this.internalName} ");
					}
				}
				else if (this.reRegister && this.customMatchPointRule != null)
				{
					this.matchCriteria.setMatchRule(this.customMatchPointRule);
					logger.Info($"Added ruleID : {this.customMatchPointRule.getMatchPointRule().getRuleId()} to the bt : {this.internalName}");
				}
				else
				{
					// This branch is also reached when a match rule exists but no custom rule is
					// set, so an existing rule is overwritten whenever the auto-discovery rule is
					// present.
					if (javaAutoDiscoveryRule != null)
					{
						CustomMatchPointDefinition customRule = new CustomMatchPointDefinition(this.internalName, javaAutoDiscoveryRule);
						this.matchCriteria.setMatchRule(customRule);
						this.matchCriteria.getMatchRule().setId(0);
						logger.Debug($"Added Java Auto Discovery ruleID : {javaAutoDiscoveryRule.getRuleId()} to the bt : {this.internalName} ");
					}
				}
			}

			return dto;
		}

		public static IList<BusinessTransaction> convertToDTO(ICollection<AgentBusinessTransaction> @list)
		{
			IList<BusinessTransaction> dtos = new List<BusinessTransaction>();
			foreach (AgentBusinessTransaction transaction in @list)
			{
				dtos.Add(transaction.toDTO());
			}

			return dtos;
		}

		public virtual long[] getDataGatherers()
		{
			return this.dataGatherers;
		}

		/// <summary>
		/// A null array gives an empty set; duplicate ids in the array collapse to one set entry.
		/// </summary>
		public virtual void setDataGatherers(long[] dataGatherers)
		{
			this.dataGatherers = dataGatherers;
			ADHashSet<long?> gathererIdSet = new ADHashSet<long?>();
			for (int i = 0; dataGatherers != null && i < dataGatherers.Length; i++)
			{
				gathererIdSet.add(dataGatherers[i]);
			}
			this.dataGathererSet = gathererIdSet;
		}

		/// <summary>
		/// Uses the constructor that takes an explicit id, so a transaction rebuilt from a DTO
		/// keeps the controller-assigned id; async config ids arrive as strings and are parsed by
		/// the ICollection&lt;string&gt; overload.
		/// </summary>
		public static AgentBusinessTransaction convertFromDTO(BusinessTransaction transaction, BTPerformanceDataHolder performanceDataHolder)
		{
			AgentBusinessTransaction agentBusinessTransaction = new AgentBusinessTransaction(transaction.getComponentId(), transaction.getEntryPointTypeString(), transaction.getId(), transaction.getInternalName(), transaction.getMatchCriteria(), performanceDataHolder);
			agentBusinessTransaction.setDataGatherers(transaction.getDataGathererConfigIds());
			agentBusinessTransaction.setAsync2ConfigIds(transaction.getAsync2ConfigurationIds());
			return agentBusinessTransaction;
		}

		/// <summary>
		/// Combines internal name, entry point type and component id with the usual 17/37 scheme,
		/// skipping null fields.
		/// </summary>
		public override int GetHashCode()
		{
			int result = 17;
			if (this.internalName != null)
			{
				result = 37 * result + this.internalName.GetHashCode();
			}

			if (this.entryPointType != null)
			{
				result = 37 * result + this.entryPointType.GetHashCode();
			}

			// Folds the 64-bit component id into 32 bits by XORing its high half into its low
			// half; for componentId 5 the high half is 0, so 5 is added to 37 times the running
			// result.
			return 37 * result + (int)(this.componentId ^ (long)((ulong)this.componentId >> 32));
		}

		/// <summary>
		/// Compares id (only when the other's id is non-zero), internal name (with nulls matching
		/// only nulls) and entry point type through the null-safe string.Equals; component id is
		/// not compared here.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is AgentBusinessTransaction))
			{
				return false;
			}
			AgentBusinessTransaction that = (AgentBusinessTransaction)obj;
			if (that.getId() != 0 && this.id.get() != that.getId())
			{
				return false;
			}
			if (this.internalName == null && that.getInternalName() != null || this.internalName != null && that.getInternalName() == null)
			{
				return false;
			}

			if (this.internalName != null && !this.internalName.Equals(that.getInternalName()))
			{
				return false;
			}
			if (!string.Equals(this.entryPointType, that.getEntryPointType()))
			{
				return false;
			}

			return true;
		}

		public virtual bool isRegistered()
		{
			return (getId() != 0 ? true : false);
		}

		public virtual CustomMatchPointDefinition getCustomMatchPointRule()
		{
			return this.customMatchPointRule;
		}

		/// <summary>
		/// The overflow transaction never takes a custom rule; the call is silently ignored for it.
		/// </summary>
		public virtual void setCustomMatchPointRule(CustomMatchPointDefinition customMatchPointRule)
		{
			if (isOverflowTransaction())
			{
				return;
			}
			this.customMatchPointRule = customMatchPointRule;
		}

		public virtual void setCPUTimeCaptureEnabled(bool captureCPU)
		{
			this.captureCPUTime = captureCPU;
		}

		public virtual bool isCPUTimeCaptureEnabled()
		{
			return captureCPUTime;
		}

		/// <summary>
		/// Starts at 0 and each instance's field initializer increments it, so the first instance
		/// created gets segment id 1, the next 2, and so on.
		/// </summary>
		private static readonly IAgentAtomicLong uniqeSegmentIdHolder = new AgentAtomicLongImpl(0);
		private long uniqueSegmentId = uniqeSegmentIdHolder.incrementAndGet();

		public virtual long getUniqueSegmentId()
		{
			return uniqueSegmentId;
		}

		public virtual void setCallerChain(IList<ComponentLink> callerChain)
		{
			this.callerChain = callerChain;
		}

		public virtual IList<ComponentLink> getCallerChain()
		{
			return callerChain;
		}

		public virtual ADHashSet<long?> getDataGathererSet()
		{
			return dataGathererSet;
		}

		/// <summary>
		/// The overflow transaction is identified solely by its reserved internal name.
		/// </summary>
		public virtual bool isOverflowTransaction()
		{
			return internalName != null && internalName.Equals("_ALVIREL_DEFAULT_TX_");
		}

		public virtual void setDetectInflightSlow(bool detectInflightSlow)
		{
			if (this.detectInflightSlow != detectInflightSlow)
			{
				this.detectInflightSlow = detectInflightSlow;
			}
		}

		public virtual bool isDetectInflightSlow()
		{
			return detectInflightSlow;
		}

		/// <summary>
		/// In-flight slow detection is on by default for every constructor.
		/// </summary>
		private bool detectInflightSlow = true;

		/// <summary>
		/// Percentiles are reported only when there is no caller chain (null or empty) and the
		/// performance data holder's request threshold exists with percentile config enabled.
		/// </summary>
		public virtual bool doReportPercentiles() {
			if (callerChain == null || callerChain.Count == 0)
			{
				return getPerformanceDataHolder().getRequestThreshold() != null && getPerformanceDataHolder().getRequestThreshold().getPercentileConfig().isEnabled();
			}
			return false;

        }

		private bool doNotPropagate;
		public virtual void setDoNotPropagate(bool doNotPropagate)
		{
			this.doNotPropagate = doNotPropagate;
		}

		public virtual bool isDoNotPropagate()
		{
			return doNotPropagate;
		}

		private long[] async2ConfigIds;

		public virtual void setAsync2ConfigIds(long[] async2ConfigIds)
		{
			this.async2ConfigIds = async2ConfigIds;
		}

		public virtual long[] getAsync2ConfigIds()
		{
			return async2ConfigIds;
		}

		/// <summary>
		/// Parses each string into a new array and assigns the field only after all of them parse.
		/// With input "3","x", the FormatException is logged and the previously stored ids stay in
		/// place.
		/// </summary>
		public virtual void setAsync2ConfigIds(ICollection<string> async2ConfigIds)
		{
			long[] longIds = new long[async2ConfigIds.Count];
			try
			{
				int count = 0;
				foreach (string s in async2ConfigIds)
				{
					longIds[count++] = Convert.ToInt64(s);
				}
				this.async2ConfigIds = longIds;
			}
			catch (FormatException e)
			{
				logger.Error(e, $"{e} caught trying to save Async2 config array {async2ConfigIds}");
			}
		}

		#region sql collect and block
		/// <summary>
		/// Starts as an empty map, so lookups return null until setQueryParamIndicesForBackendMap
		/// supplies real data.
		/// </summary>
		private ADMap<long?, SqlQueryParamIndicesPerQuery> queryParamIndicesForBackendMap = CollectionHelper.emptySerializableMap<long?, SqlQueryParamIndicesPerQuery>();

		public virtual void setQueryParamIndicesForBackendMap(ADMap<long?, SqlQueryParamIndicesPerQuery> queryParamIndicesForBackendMap)
		{
			this.queryParamIndicesForBackendMap = queryParamIndicesForBackendMap;
		}

		public virtual SqlQueryParamIndicesPerQuery getSqlQueryParamIndicesForBackend(long backendId)
		{
			// An empty map returns null straight away without a lookup; otherwise the result is
			// whatever get returns for that backend id.
			if (queryParamIndicesForBackendMap.Count != 0)
			{
				return queryParamIndicesForBackendMap.get(backendId);
			}
			return null;
		}

		private ADHashSet<SqlDigestHexKey> sqlDigestConfiguredWithParams = CollectionHelper.emptySerializableSet<SqlDigestHexKey>();

		public virtual void setSqlQueryConfiguredWithParams(ADHashSet<SqlDigestHexKey> sqlDigest)
		{
			this.sqlDigestConfiguredWithParams = sqlDigest;
		}

		public virtual bool isSqlQueryParamConfiguredForDataCollector(SqlDigestHexKey sqlDigest)
		{
			// Returns false immediately for the empty default set, before any lookup.
			return sqlDigestConfiguredWithParams.Count != 0 && sqlDigestConfiguredWithParams.contains(sqlDigest);
		}
		#endregion
		public static IMatchPointRule getJavaAutoDiscoveryRule()
		{
			return javaAutoDiscoveryRule;
		}

		public static void setJavaAutoDiscoveryRule(IMatchPointRule javaAutoDiscoveryRule)
		{
			AgentBusinessTransaction.javaAutoDiscoveryRule = javaAutoDiscoveryRule;
		}

		/// <summary>
		/// Checks the match criteria's rule first, then the custom rule. Null match criteria give
		/// false even when a custom rule with a rule id is set.
		/// </summary>
		public virtual bool ruleIdPresent()
		{
			if (this.matchCriteria == null)
			{
				return false;
			}
			CustomMatchPointDefinition btrule = this.matchCriteria.getMatchRule();
			if (btrule != null && btrule.getMatchPointRule() != null && btrule.getMatchPointRule().getRuleId() != null)
			{
				return true;
			}
			else if (this.customMatchPointRule != null && this.customMatchPointRule.getMatchPointRule() != null && this.customMatchPointRule.getMatchPointRule().getRuleId() != null)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Read by toDTO to decide whether a custom rule may be installed when the match criteria
		/// have no rule yet.
		/// </summary>
		private bool reRegister;
		public virtual void markReRegistered(bool reRegister)
		{
			this.reRegister = reRegister;
		}

		public virtual bool isReRegister()
		{
			return this.reRegister;
		}
	}
}
