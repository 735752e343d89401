/*
 * Carries business-transaction registration data both ways as protobuf messages stored under fixed
 * string keys in a keyed payload. The first constructor prepares an outgoing request, and each
 * set/register method turns domain DTOs into one protobuf list message and adds it under its own
 * key, always calling CreatePayload before Payload.AddEntry. The second constructor takes an HTTP
 * response and decodes every known key at once into the private fields, which the get methods
 * return as is. The static Convert overloads map protobuf messages back to domain objects by
 * walking the Parent chain that nests inherited fields such as Id, Version, Name and
 * ApplicationId.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.federation;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.federation.exitcall;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.serialize;
using com.alvirel.ee.util.spi;
using Com.Ralbevel.Ee.Dto.Pb;
using Com.Ralbevel.Ee.Rest.Controller.Proto.Request;
using Google.Protobuf;
using System;
using System.Collections.Generic;

using AlviRel.Log;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Utils.Communication;
using AlviRel.Shared.Communication.protobuf;

namespace com.alvirel.ee.rest.controller.request
{
	using ApplicationDiagnosticData = com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData;
	using BusinessTransaction = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;
	using EntityDefinition = com.alvirel.ee.controller.api.dto.EntityDefinition;
	using SLA = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.SLA;
	using Threshold = com.alvirel.ee.controller.api.dto.Threshold;
	using FederatedUnresolvedBackendKey = com.alvirel.ee.controller.api.dto.transactionmonitor.federation.exitcall.FederatedUnresolvedBackendKey;
	using RegisteredMetadata = com.alvirel.ee.controller.api.dto.federation.RegisteredMetadata;
	using UnregisteredMetadataKey = com.alvirel.ee.controller.api.dto.federation.UnregisteredMetadataKey;
	using UnresolvedBackendCallInfo = com.alvirel.ee.controller.api.dto.UnresolvedBackendCallInfo;

	/// <summary>
	/// Builds its payload through the protobuf-based base request and reads it back through the
	/// same base type's Payload.
	/// </summary>
	internal class BTRegistrationRequest : AProtoBufControllerRequest, IBTRegistrationRequest
	{
		/// <summary>
		/// These three lists are filled only by the response constructor; on an outgoing request
		/// they stay empty.
		/// </summary>
		private List<BusinessTransaction> bts = new List<BusinessTransaction>();
		private List<BusinessTransaction> invalid_bts = new List<BusinessTransaction>();
		private List<BusinessTransaction> unregistered_bts = new List<BusinessTransaction>();
		/// <summary>
		/// Backends from the response's "registered-backends" entry, each converted by the
		/// UnresolvedBackendCallInfo overload of Convert.
		/// </summary>
		private readonly ICollection<UnresolvedBackendCallInfo> _registeredBackends = new List<UnresolvedBackendCallInfo>();
		/// <summary>
		/// The response constructor replaces this map with the result of Convert(byte[]), so it
		/// becomes null when the response has no "resolved-backend-calls" entry.
		/// </summary>
		private readonly ADMap<long?, NodeResolutionInfo> _resolvedBackends = new ADHashMap<long?, NodeResolutionInfo>();
		/// <summary>
		/// For each diagnostic data type, maps names to ids; an id is null when the response
		/// carried zero or no value for it.
		/// </summary>
		private ADHashMap<ApplicationDiagnosticDataType, ADMap<string, long?>> add_map = new ADHashMap<ApplicationDiagnosticDataType, ADMap<string, long?>>();
		/// <summary>
		/// Filled by ConvertRegisteredMetadata from the response's "registered-federated-metadata"
		/// entry.
		/// </summary>
		private List<RegisteredMetadata> _registeredMetadata = new List<RegisteredMetadata>();

		/// <summary>
		/// Outgoing side: nothing is decoded here, and entries are added later by the setters.
		/// </summary>
		public BTRegistrationRequest(ILogger logger, HttpCommunicator controller, string machineId, string accountKey, string nodeIdString, string applicationId)
			: base(controller, machineId, accountKey, nodeIdString, applicationId, "btregistration_PB_", logger)
		{
		}

		/// <summary>
		/// Incoming side: every known response key is decoded here, so parsing errors such as an
		/// unknown enum name surface from this constructor.
		/// </summary>
		public BTRegistrationRequest(IHttpExecutionResponse resp, ILogger logger)
				: base(resp, logger)
		{
			// A missing key yields null bytes, which the helper skips, leaving the target list
			// empty.
			convertProtoBufAndAddBtsToDestination(Payload.GetFirstValueByKey("business-transactions"
				), bts);
			convertProtoBufAndAddBtsToDestination(Payload.GetFirstValueByKey("invalid-business-transactions"
				), invalid_bts);
			convertProtoBufAndAddBtsToDestination(Payload.GetFirstValueByKey("unregistered-transactions"
				), unregistered_bts);
			// Registered backends go into the existing collection, while resolved backends below
			// replace the field with a new map.
			ConvertRegisteredBackends(Payload.GetFirstValueByKey("registered-backends"), _registeredBackends
				);
			// Convert returns null for missing bytes, so callers of getResolvedBackendCallInfosMap
			// must handle a null map.
			_resolvedBackends = Convert(Payload.GetFirstValueByKey("resolved-backend-calls"));
			ConvertRegisteredMetadata();

			// The diagnostic entry is a two-level map: outer keys are enum names, and each value
			// is another Entries message whose keys are names and whose values are LongPB ids.
			Entries entries = ProtobufPayload.Convert<Entries>(Entries.Parser, Payload.GetFirstValueByKey("application-diagnostic-data"
				));
			if (entries != null)
			{
				foreach (Entries.Types.Entry entry in entries.Entry)
				{
					// Enum.Parse is case-sensitive here and throws ArgumentException for a key
					// that is no ApplicationDiagnosticDataType name, which aborts the whole
					// constructor.
					ApplicationDiagnosticDataType dataType = (ApplicationDiagnosticDataType)Enum.Parse(typeof(
						ApplicationDiagnosticDataType), entry.Key);
					ADHashMap<string, long?> value = new ADHashMap<string, long?>();
					// When no nested Entries comes back, the type is still added below with an
					// empty inner map.
					Entries nestedEntries = ProtobufPayload.SafeConvertEntryValue<Entries>(Entries.Parser, entry
						);
					if (nestedEntries != null)
					{
						foreach (Entries.Types.Entry nestedEntry in nestedEntries.Entry)
						{
							string name = nestedEntry.Key;
							long? id = null;
							LongPB idValue = ProtobufPayload.SafeConvertEntryValue<LongPB>(LongPB.Parser, nestedEntry
								);
							// Zero counts as no id: an entry "orders" holding LongPB 17 stores
							// ("orders", 17), while one holding 0 stores ("orders", null).
							if (idValue != null && idValue.Entry != 0)
							{
								id = System.Convert.ToInt64(idValue.Entry);
							}
							value.Add(name, id);
						}
					}
					// Each outer entry adds one key; the inner map is built completely before it
					// is added.
					add_map.Add(dataType, value);
				}
			}
		}

		public override void setComponentNodeId(string id)
		{
		}

		public override bool isStatusSuccess()
		{
			return true;
		}

		/// <summary>
		/// Appends rather than replaces, so the destination keeps any earlier items; null bytes add
		/// nothing.
		/// </summary>
		private static void convertProtoBufAndAddBtsToDestination(byte[] bt_bytes, List<BusinessTransaction> 
			destination)
		{
			if (bt_bytes != null)
			{
				BusinessTransactionList businessTransactionList = ProtobufPayload.Convert<BusinessTransactionList>(BusinessTransactionList.Parser, bt_bytes
					);
				// Protobuf order is kept, so the destination lists transactions in the order the
				// response sent them.
				foreach (Com.Ralbevel.Ee.Dto.Pb.BusinessTransaction transaction in businessTransactionList.BusinesstransactionList)
				{
					BusinessTransaction controllerBt = Convert(transaction);
					destination.Add(controllerBt);
				}
			}
		}

		/// <summary>
		/// Same pattern as the business-transaction helper: null bytes leave the collection
		/// untouched, otherwise each protobuf item is converted and appended.
		/// </summary>
		private static void ConvertRegisteredBackends(byte[] bytes, ICollection<UnresolvedBackendCallInfo> registeredBackends)
		{
			if (bytes == null)
			{
				return;
			}
			UnresolvedBackendCallInfoList backendCallInfoList = ProtobufPayload.Convert(UnresolvedBackendCallInfoList.Parser, bytes);
			foreach (Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo pbBackendInfo in backendCallInfoList.UnresolvedbackendcallinfoList)
			{
				registeredBackends.Add(Convert(pbBackendInfo));
			}
		}

		/// <summary>
		/// Copies the protobuf backend call into the domain type, reading Id and Version from the
		/// nested Parent and building NodeResolutionInfo only when ResolutionInfo is present.
		/// </summary>
		public static UnresolvedBackendCallInfo Convert(Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo pbUnresolvedBackendCallInfo)
		{
			UnresolvedBackendCallInfo info = new UnresolvedBackendCallInfo();
			info.setId(pbUnresolvedBackendCallInfo.Parent.Id);
			info.setVersion(pbUnresolvedBackendCallInfo.Parent.Version);
			Alvirel.Pb.Agent.UnRegisteredBackendIdentifier resolutionInfo = pbUnresolvedBackendCallInfo.ResolutionInfo;
			// With no ResolutionInfo the domain object's resolution info stays unset, while meta
			// info and visualization properties are still set, possibly as empty arrays.
			if (resolutionInfo != null)
			{
				NodeResolutionInfo javaResolutionInfo = new NodeResolutionInfo();
				// ExitPointType travels as an enum name string; an unknown or empty name makes
				// Enum.Parse throw.
				javaResolutionInfo.setExitPointType(new TransactionExitPointType?((TransactionExitPointType
					)Enum.Parse(typeof(TransactionExitPointType), resolutionInfo.ExitPointType)));
				javaResolutionInfo.setExitPointSubtype(resolutionInfo.ExitPointSubtype);
				javaResolutionInfo.setDoNotResolve(resolutionInfo.DoNotResolve);
				javaResolutionInfo.setDoNotResolveReason(resolutionInfo.DoNotResolveReason);
				List<NameValuePair> properties = new List<NameValuePair>();
				ProtobufPayloadHelper.Convert(properties, resolutionInfo.Properties);
				javaResolutionInfo.setProperties(properties.ToArray());
				info.setResolutionInfo(javaResolutionInfo);
			}
			// Each repeated name/value field is collected into a list by
			// ProtobufPayloadHelper.Convert and then stored as an array.
			List<NameValuePair> metaInfo = new List<NameValuePair>();
			ProtobufPayloadHelper.Convert(metaInfo, pbUnresolvedBackendCallInfo.MetaInfo);
			info.setMetaInfo(metaInfo.ToArray());
			info.setApplicationId(pbUnresolvedBackendCallInfo.ApplicationId);
			info.setCreatedOn(pbUnresolvedBackendCallInfo.CreatedOn);
			info.setDisplayName(pbUnresolvedBackendCallInfo.DisplayName);
			List<NameValuePair> visualizationProperties = new List<NameValuePair>();
			ProtobufPayloadHelper.Convert(visualizationProperties, pbUnresolvedBackendCallInfo.VisualizationProperties
				);
			info.setVisualizationProperties(visualizationProperties.ToArray());
			info.setApplicationComponentNodeId(pbUnresolvedBackendCallInfo.ApplicationComponentNodeId);
			info.setApplicationComponentId(pbUnresolvedBackendCallInfo.ApplicationComponentId
				);
			info.setDestinationApplicationId(pbUnresolvedBackendCallInfo.DestinationApplicationId
				);
			return info;
		}

		/// <summary>
		/// Decodes an Entries message whose keys are backend ids as decimal strings and whose
		/// values are UnRegisteredBackendIdentifier messages; returns null, not an empty map, for
		/// null bytes.
		/// </summary>
		public static ADMap<long?, NodeResolutionInfo> Convert(byte[] backend_bytes)
		{
			if (backend_bytes == null)
			{
				return null;
			}
			ADHashMap<long?, NodeResolutionInfo> map = new ADHashMap<long?, NodeResolutionInfo>();
			Entries resolvedBackendCalls = ProtobufPayload.Convert<Entries>(Entries.Parser, backend_bytes
				);
			foreach (Entries.Types.Entry entry in resolvedBackendCalls.Entry)
			{
				// Convert.ToInt64 on the string key: "42" becomes 42, and a non-numeric key throws
				// FormatException.
				long id = System.Convert.ToInt64(entry.Key);
				NodeResolutionInfo javaResolutionInfo = new NodeResolutionInfo();
				
				Alvirel.Pb.Agent.UnRegisteredBackendIdentifier resolutionInfo = ProtobufPayload.SafeConvertEntryValue<Alvirel.Pb.Agent.UnRegisteredBackendIdentifier>(Alvirel.Pb.Agent.UnRegisteredBackendIdentifier.Parser, entry);
				// Without a resolution payload the entry still appears in the map, with an empty
				// subtype, an empty properties array and no exit point type.
				if (resolutionInfo == null)
				{
					javaResolutionInfo.setExitPointSubtype(string.Empty);
					javaResolutionInfo.setProperties(new NameValuePair[] {  });					
				}
				else
				{
					javaResolutionInfo.setExitPointType(new TransactionExitPointType?((TransactionExitPointType
						)Enum.Parse(typeof(TransactionExitPointType), resolutionInfo.ExitPointType)));
					javaResolutionInfo.setExitPointSubtype(resolutionInfo.ExitPointSubtype);
					javaResolutionInfo.setDoNotResolve(resolutionInfo.DoNotResolve);
					javaResolutionInfo.setDoNotResolveReason(resolutionInfo.DoNotResolveReason);
					// Properties are copied one by one into a fixed-size array so their order
					// matches the protobuf list.
					NameValuePair[] properties = new NameValuePair[resolutionInfo.Properties.Count];
					for (int i = 0; i < resolutionInfo.Properties.Count; i++)
					{
						NameValuePair pair = new NameValuePair();
						pair.setName(resolutionInfo.Properties[i].Name);
						pair.setValue(resolutionInfo.Properties[i].Value);
						properties[i] = pair;
					}
					javaResolutionInfo.setProperties(properties);				
				}
				// The indexer overwrites, so if an id is repeated, the later entry wins.
				map[id] = javaResolutionInfo;
			}
			return map;
		}

		/// <summary>
		/// Rebuilds the domain transaction from the protobuf message, whose inherited fields sit at
		/// different depths of Parent: Sla one level up, ApplicationId two, Name three, Id and
		/// Version four.
		/// </summary>
		public static BusinessTransaction Convert(Com.Ralbevel.Ee.Dto.Pb.BusinessTransaction pbBT
			)
		{
			BusinessTransaction business_tx = new BusinessTransaction();
			business_tx.setApplicationId(pbBT.Parent.Parent.ApplicationId);
			business_tx.setComponentId(pbBT.ComponentId);
			// CreatedOn is read as milliseconds since the Unix epoch. For example, 86400000 becomes
			// 1970-01-02 00:00.
			business_tx.setCreatedOn(com.alvirel.ee.util.clock.ClockUtilsHelper.getDateFromLong(pbBT.CreatedOn));
			
			// Copying the repeated fields into new arrays keeps the domain object independent of
			// the protobuf message.
			business_tx.setDataGathererConfigIds(new List<long>(pbBT.DataGathererConfigIds).ToArray());
			
			business_tx.setEntryPointTypeString(pbBT.EntryPointTypeString);
			// The enum is derived from the same string that is stored alongside it, so the two
			// stay in step.
			business_tx.setEntryPointType(TransactionEntryPointTypeStringHelper.getEnum(pbBT.EntryPointTypeString
				));
			business_tx.setId(pbBT.Parent.Parent.Parent.Parent.Id);
			business_tx.setInternalName(pbBT.InternalName);
			business_tx.setName(pbBT.Parent.Parent.Parent.Name);
			business_tx.setVersion(pbBT.Parent.Parent.Parent.Parent.Version);
			business_tx.setBackground(pbBT.Background);
			business_tx.setAnalyticsDataCollectionEnabled(pbBT.AnalyticsDataCollectionEnabled);
			
			business_tx.setAsync2ConfigurationIds(new List<long>(pbBT.Async2ConfigurationIds).ToArray());
			
			business_tx.setPermanent(pbBT.Permanent);
			business_tx.setRuleId(pbBT.RuleId);
			business_tx.setBtRuleMappingEnabled(pbBT.BtRuleMappingEnabled);
			
			// The SLA is set only when the message has one; inside it, each threshold is attached
			// only when present, so an SLA may carry just one of the two.
			if (pbBT.Parent.Sla != null)
			{
				Com.Ralbevel.Ee.Dto.Pb.SLA pbSla = pbBT.Parent.Sla;
				Com.Ralbevel.Ee.Dto.Pb.Threshold pbResponseTimeThreshold = pbSla.AverageResponseTimeThreshold;
				
				SLA sla = new SLA();
				if (pbResponseTimeThreshold != null)
				{
					Com.Ralbevel.Ee.Dto.Pb.Threshold pbResponseTime = pbSla.AverageResponseTimeThreshold;
		
					Threshold responseTime = new Threshold();
					// Protobuf int fields default to 0, so 0 is read as "not set": critical 0 and
					// warning 500 give a Threshold with critical null and warning 500.
					responseTime.setCritical(pbResponseTime.CriticalThreshold == 0 ? (int?)null : pbResponseTime.CriticalThreshold);
					responseTime.setWarning(pbResponseTime.WarningThreshold == 0 ? (int?)null : pbResponseTime.WarningThreshold);
					sla.setAverageResponseTimeThreshold(responseTime);
				}
				
				Com.Ralbevel.Ee.Dto.Pb.Threshold pbErrorsPerMin = pbSla.ErrorsPerMinuteThreshold;
				if (pbErrorsPerMin != null)
				{
					Threshold errorsPerMinute = new Threshold();
					// The same zero-means-null rule as the response-time threshold applies to
					// errors per minute.
					errorsPerMinute.setCritical(pbErrorsPerMin.CriticalThreshold == 0 ? (int?)null : pbErrorsPerMin.CriticalThreshold);
					errorsPerMinute.setWarning(pbErrorsPerMin.WarningThreshold == 0 ? (int?)null : pbErrorsPerMin.WarningThreshold);
					sla.setErrorsPerMinuteThreshold(errorsPerMinute);
				}
				business_tx.setSla(sla);
			}
			return business_tx;
		}

		/// <summary>
		/// Sends each transaction with Id and Version 0, and with CreatedOn set to the current UTC
		/// time in milliseconds since 1970-01-01 rather than any time from the transaction. Null
		/// strings become empty because generated protobuf string setters reject null.
		/// </summary>
		public virtual void setTransactions(ICollection<BusinessTransaction> businessTransactions)
		{
			CreatePayload();
			BusinessTransactionList list = new BusinessTransactionList();
			foreach (BusinessTransaction transaction in businessTransactions)
			{
				Com.Ralbevel.Ee.Dto.Pb.BusinessTransaction pbTransaction = new Com.Ralbevel.Ee.Dto.Pb.BusinessTransaction
					{
						Parent = new Com.Ralbevel.Ee.Dto.Pb.ABusinessTransactionObject
						{
							Parent = new Com.Ralbevel.Ee.Dto.Pb.AAppConfigObject
							{
								Parent = new Com.Ralbevel.Ee.Dto.Pb.AConfigObject
								{
									Parent = new Com.Ralbevel.Ee.Dto.Pb.APersistentObject
									{
										Id = 0,
										Version = 0
									},
									Name = transaction.getName() ?? string.Empty
								},
								ApplicationId = this.ApplicationId
							}
						},
						ComponentId = transaction.getComponentId(),
						CreatedOn = System.Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds),
						EntryPointTypeString = transaction.getEntryPointTypeString() ?? string.Empty,
						InternalName = transaction.getInternalName() ?? string.Empty,
						Background = transaction.isBackground()
					};
				// MatchCriteria is created only when the transaction has one; its rule and naming
				// config are each added only when non-null.
				if (transaction.getMatchCriteria() != null)
				{
					pbTransaction.MatchCriteria = new Com.Ralbevel.Ee.Dto.Pb.MatchCriteria();
					if (transaction.getMatchCriteria().getMatchRule() != null)
					{
						pbTransaction.MatchCriteria.MatchRule = new Com.Ralbevel.Ee.Dto.Pb.CustomMatchPointDefinition()
							{
								Background = transaction.getMatchCriteria().getMatchRule().isBackground(),
								BusinessTransactionName = transaction.getMatchCriteria().getMatchRule().getBusinessTransactionName() ?? string.Empty,
								Enabled = transaction.getMatchCriteria().getMatchRule().isEnabled(),
								EntryPointType = transaction.getMatchCriteria().getMatchRule().getEntryPointType().ToString(),
								Parent = new Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject
								{
									ApplicationComponentId = transaction.getMatchCriteria().getMatchRule().getApplicationComponentId(),
									Parent = new Com.Ralbevel.Ee.Dto.Pb.AConfigObject
									{
										Name = transaction.getMatchCriteria().getMatchRule().getName() ?? string.Empty,
										Parent = new Com.Ralbevel.Ee.Dto.Pb.APersistentObject
										{
											Id = transaction.getMatchCriteria().getMatchRule().getId(),
											Version = transaction.getMatchCriteria().getMatchRule().getVersion()
										}
									}
								}
							};
					}
					if (transaction.getMatchCriteria().getNamingConfig() != null)
					{
						pbTransaction.MatchCriteria.NamingConfig = new Com.Ralbevel.Ee.Dto.Pb.DiscoveryNamingConfig
							{
								NamingSchemeType = transaction.getMatchCriteria().getNamingConfig().getNamingSchemeType() ?? string.Empty
							};
						// Naming properties are appended to the protobuf repeated field through
						// the shared helper.
						ProtobufPayloadHelper.Convert(pbTransaction.MatchCriteria.NamingConfig.Properties, transaction.getMatchCriteria().getNamingConfig().getProperties());
					}
				}
				list.BusinesstransactionList.Add(pbTransaction);
			}
			// All transactions go out as one BusinessTransactionList under a single key.
			Payload.AddEntry("business-transactions", ProtobufPayload.Convert(list));
		}

		/// <summary>
		/// These getters return the live lists, so changes made by callers are seen by later calls.
		/// </summary>
		public virtual ICollection<BusinessTransaction> getTransactions()
		{
			return bts;
		}

		public ICollection<BusinessTransaction> getInvalidTransactions()
		{
			return invalid_bts;
		}

		public ICollection<BusinessTransaction> getUnregisteredTransactions()
		{
			return unregistered_bts;
		}

		/// <summary>
		/// Meta info and resolution properties are copied pair by pair, with null names or values
		/// sent as empty strings.
		/// </summary>
		public virtual void setUnresolvedBackendCallInfos(ICollection<UnresolvedBackendCallInfo
			> calls)
		{
			CreatePayload();
			UnresolvedBackendCallInfoList cl = new UnresolvedBackendCallInfoList();
			foreach (UnresolvedBackendCallInfo info in calls)
			{
				Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo pb = new Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo
					{
						ApplicationComponentNodeId = info.getApplicationComponentNodeId(),
						ApplicationId = info.getApplicationId(),
						CreatedOn = info.getCreatedOn(),
						DisplayName = info.getDisplayName() ?? string.Empty
					};
				if (info.getMetaInfo() != null)
				{
					foreach (NameValuePair pair in info.getMetaInfo())
					{
						Alvirel.Pb.Common.NameValuePair pbPair = new Alvirel.Pb.Common.NameValuePair
							{
								Name = pair.getName() ?? string.Empty,
								Value = pair.getValue() ?? string.Empty
							};
						pb.MetaInfo.Add(pbPair);
					}
				}
				if (info.getResolutionInfo() != null)
				{
					// Only the exit point type, subtype and properties are sent. A null nullable
					// exit point type prints as an empty string through ToString.
					pb.ResolutionInfo = new Alvirel.Pb.Agent.UnRegisteredBackendIdentifier
						{
							ExitPointType = info.getResolutionInfo().getExitPointType().ToString(
							),
							ExitPointSubtype = info.getResolutionInfo().getExitPointSubtype() ?? string
								.Empty
						};
					foreach (NameValuePair pair in info.getResolutionInfo().getProperties())
					{
						Alvirel.Pb.Common.NameValuePair pbPair = new Alvirel.Pb.Common.NameValuePair
							{
								Name = pair.getName() ?? string.Empty,
								Value = pair.getValue() ?? string.Empty
							};
						pb.ResolutionInfo.Properties.Add(pbPair);
					}
				}
				cl.UnresolvedbackendcallinfoList.Add(pb);
			}
			// The outgoing key "unregistered-backends" is not the same as the response key
			// "registered-backends" read in the constructor.
			Payload.AddEntry("unregistered-backends", ProtobufPayload.Convert(cl));
		}

		public ICollection<UnresolvedBackendCallInfo> getRegisteredBackends()
		{
			return _registeredBackends;
		}

		public virtual ADMap<long?, NodeResolutionInfo> getResolvedBackendCallInfosMap()
		{
			return _resolvedBackends;
		}

		/// <summary>
		/// Null or empty input returns before CreatePayload, so no entry is added: {5, null, 9}
		/// sends [5, 9], and {null} sends nothing.
		/// </summary>
		public virtual void setBackendCallsToResolve(ICollection<long?> set)
		{
			if (set == null || set.Count == 0)
			{
				return;
			}
			LongList list = new LongList();
			foreach (long? id in set)
			{
				if (id != null)
				list.Int64List.Add(id.Value);
			}
			// An entry is added only when at least one id survived filtering.
			if (list.Int64List.Count > 0)
			{
				CreatePayload();
				Payload.AddEntry("self-resolved-backend-ids", ProtobufPayload.Convert(list));
			}
		}

		public virtual void setEUMCanEnableTransactions(long?[] set)
		{
			if (set == null || set.Length == 0)
			{
				return;
			}
			LongList list = new LongList();
			foreach (long? id in set)
			{
				long val = id.Value;
				// Only positive ids are kept, so 0 and negative values are dropped.
				if (val > 0)
				{
					list.Int64List.Add(val);
				}
			}
			if (list.Int64List.Count > 0)
			{
				CreatePayload();
				Payload.AddEntry("eum-auto-enable-possible-bt-ids", ProtobufPayload.Convert(list)
					);
			}
		}

		/// <summary>
		/// Keeps positive ids only: [3, 0, -2, 7] sends [3, 7]. It writes under the same key as
		/// setEUMCanEnableTransactions.
		/// </summary>
		public void setEumAutoEnablePossibleBtIds(long[] possibleBtIds)
		{
			if (possibleBtIds == null || possibleBtIds.Length == 0)
			{
				return;
			}
			LongList listPossible = new LongList();
			foreach (long id in possibleBtIds)
			{
				if (id > 0)
				{
					listPossible.Int64List.Add(id);
				}
			}
			if (listPossible.Int64List.Count > 0)
			{
				CreatePayload();
				Payload.AddEntry("eum-auto-enable-possible-bt-ids", ProtobufPayload.Convert(listPossible)
					);
			}
		}

		public void setEumAutoEnableNotPossibleBtIds(long[] notPossibleBtIds)
		{
		}

		/// <summary>
		/// Serializes each diagnostic record with CreatedOn as milliseconds since 1970-01-01, so
		/// 1970-01-01 00:00:01 becomes 1000. Inherited Id, Version, Name and ApplicationComponentId
		/// go into the nested Parent chain.
		/// </summary>
		public virtual void registerApplicationDiagnosticData(ICollection<ApplicationDiagnosticData
			> adds)
		{
			CreatePayload();
			ApplicationDiagnosticDataList list = new ApplicationDiagnosticDataList();
			foreach (ApplicationDiagnosticData info in adds)
			{
				Com.Ralbevel.Ee.Dto.Pb.ApplicationDiagnosticData pb = new Com.Ralbevel.Ee.Dto.Pb.ApplicationDiagnosticData
					{
						ApplicationComponentDiagnosticData = info.isApplicationComponentDiagnosticData(),
						ApplicationComponentNodeId = info.getApplicationComponentId(),
						CreatedOn = System.Convert.ToInt64((info.getCreatedOn() - new DateTime(1970, 1, 1, 0, 0
						, 0, 0)).TotalMilliseconds),
						Excluded = info.isExcluded(),
						Key = info.getKey() ?? string.Empty,
						DiagnosticType = info.getDiagnosticType().ToString()
					};
				if (info.getConfigEntities() != null)
				{
					foreach (EntityDefinition def in info.getConfigEntities())
					{
						// Enum.GetName returns null for a value that has no name, and that is sent
						// as an empty string.
						Com.Ralbevel.Ee.Dto.Pb.EntityDefinition pbDef = new Com.Ralbevel.Ee.Dto.Pb.EntityDefinition
							{
								EntityId = def.getEntityId(),
								EntityType = Enum.GetName(typeof(EntityType), def.getEntityType()) ?? string.Empty
							};
						pb.ConfigEntities.Add(pbDef);
					}
				}
				if (info.getDetails() != null)
				{
					// ByteString.CopyFrom copies the bytes, so later changes to the details array
					// do not affect the message.
					pb.Details = ByteString.CopyFrom(info.getDetails());
					ObjectSerializerFactory.getSerializer().unmarshalObject(info.getDetails());
				}
				// Meta info is added through the shared helper whatever getMetaInfo returns; null
				// handling is left to that helper.
				ProtobufPayloadHelper.Convert(pb.MetaInfo, info.getMetaInfo());
				pb.Parent = new Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject
					{
						ApplicationComponentId = info.getApplicationComponentId(),
						Parent = new Com.Ralbevel.Ee.Dto.Pb.AConfigObject
						{
							Name = info.getName() ?? string.Empty,
							Parent = new Com.Ralbevel.Ee.Dto.Pb.APersistentObject
							{
								Id = info.getId(),
								Version = info.getVersion()
							}
						}
					};
				pb.Summary = info.getSummary() ?? string.Empty;
				list.ApplicationdiagnosticdataList.Add(pb);
			}
			Payload.AddEntry("application-diagnostic-data", ProtobufPayload.Convert(list));
		}

		/// <summary>
		/// Returns the map decoded by the response constructor; on a request instance it stays
		/// empty.
		/// </summary>
		public virtual ADMap<ApplicationDiagnosticDataType, ADMap<string, long?>> getRegisteredApplicationDiagnosticDataMap
			()
		{
			return add_map;
		}

		/// <summary>
		/// Logs a warning and returns a new empty map instead of exposing the protobuf payload.
		/// </summary>
		public ADMap<string, object> getPayload()
		{
			Log.Warn("getPayload should not be called");
			return new ADHashMap<string, object>();
		}

		public FederatedUnresolvedBackendKey[] getFederatedUnresolvedBackendsToResolve()
		{
			return null;
		}

		/// <summary>
		/// Each key's UnresolvedBackEndID is read through .Value, and null guids or app ids are
		/// sent as empty strings.
		/// </summary>
		public void setFederatedUnresolvedBackendsToResolve(FederatedUnresolvedBackendKey[]
			 federatedUnresolvedBackendKeys)
		{
			CreatePayload();
			FederatedUnresolvedBackendKeyList list = new FederatedUnresolvedBackendKeyList();
			foreach (FederatedUnresolvedBackendKey unresolvedBackendKey in federatedUnresolvedBackendKeys)
			{
				Com.Ralbevel.Ee.Dto.Pb.FederatedUnresolvedBackendKey pbKey = new Com.Ralbevel.Ee.Dto.Pb.FederatedUnresolvedBackendKey
					();
				long? tempLong = unresolvedBackendKey.getUnresolvedBackEndID();
				pbKey.UnresolvedBackEndID = tempLong.Value;
				pbKey.UpstreamAcctGuid = unresolvedBackendKey.getUpstreamAcctGuid() ?? string.Empty;
				pbKey.UpstreamAppId = unresolvedBackendKey.getUpstreamAppId() ?? string.Empty;
				list.FederatedunresolvedbackendkeyList.Add(pbKey);
			}
			Payload.AddEntry("self-resolved-federated-backend-ids", ProtobufPayload.Convert(
				list));
		}

		/// <summary>
		/// The entity type is sent as its enum name and decoded back by name in
		/// ConvertRegisteredMetadata.
		/// </summary>
		public void setUnregisteredFederatedMetadataKeys(ICollection<UnregisteredMetadataKey
			> unregisteredMetadataKeys)
		{
			CreatePayload();
			UnregisteredMetadataKeyList list = new UnregisteredMetadataKeyList();
			foreach (UnregisteredMetadataKey key in unregisteredMetadataKeys)
			{
				Com.Ralbevel.Ee.Dto.Pb.UnregisteredMetadataKey pbKey = new Com.Ralbevel.Ee.Dto.Pb.UnregisteredMetadataKey
					{
						AccountKey = key.getAccountKey() ?? string.Empty,
						Id = key.getId() ?? string.Empty,
						EntityType = key.getEntityType().ToString()
					};
				list.UnregisteredmetadatakeyList.Add(pbKey);
			}
			Payload.AddEntry("unregistered-federated-metadata", ProtobufPayload.Convert(list
				));
		}

		public ICollection<RegisteredMetadata> getRegisteredFederatedMetadataCollection()
		{
			return _registeredMetadata;
		}

		/// <summary>
		/// Reads the payload itself instead of taking bytes as an argument, and returns quietly
		/// when the key is absent.
		/// </summary>
		private void ConvertRegisteredMetadata()
		{
			byte[] bytes = Payload.GetFirstValueByKey("registered-federated-metadata");
			if (bytes == null)
			{
				return;
			}
			RegisteredMetadataList registeredMetadataList = ProtobufPayload.Convert(RegisteredMetadataList.Parser, bytes);
			foreach (Com.Ralbevel.Ee.Dto.Pb.RegisteredMetadata pbRegisteredMetadata in registeredMetadataList.RegisteredmetadataList)
			{
				Com.Ralbevel.Ee.Dto.Pb.UnregisteredMetadataKey pbUnregisteredMetadataKey = pbRegisteredMetadata.UnregisteredMetadataKey;
				// Rebuilds the key from account key, id and parsed EntityType, then pairs it with
				// RegisteredId; an unknown EntityType name throws from Enum.Parse.
				RegisteredMetadata registeredMetadata = new RegisteredMetadata(new UnregisteredMetadataKey(pbUnregisteredMetadataKey.AccountKey, pbUnregisteredMetadataKey.Id, new EntityType?((EntityType)Enum.Parse(typeof(EntityType), pbUnregisteredMetadataKey.EntityType))), pbRegisteredMetadata.RegisteredId);
				_registeredMetadata.Add(registeredMetadata);
			}
		}
	}
}
