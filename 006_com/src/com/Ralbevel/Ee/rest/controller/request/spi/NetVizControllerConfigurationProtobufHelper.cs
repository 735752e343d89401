/*
 * Converts DTOs that use getter-style accessors to and from the generated protobuf messages in
 * Com.Ralbevel.Ee.Dto.Pb, with one static method per direction and type. Each ToProto method reads
 * the getters and fills a new message, calling sibling converters for nested objects: a
 * registration response goes through pair lists to flow groups, and a call chain segment goes to
 * its interconnect, then its call chain, then its entity definitions. Each FromProto method
 * returns null for a null message or one whose fields are all at their defaults, and builds the
 * DTO through its constructor otherwise. Enums travel as strings and are parsed back without
 * regard to letter case. Collections of nullable longs lose their null entries on the way out and
 * are wrapped back as long? on the way in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.netviz.api.dto.constants;
using com.alvirel.netviz.api.dto.metadata;
using com.alvirel.netviz.api.dto.metadata.types;
using com.alvirel.netviz.api.dto.agentconfig;
using com.alvirel.netviz.api.dto.pcap;

using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.constants;

using Com.Ralbevel.Ee.Dto.Pb;
using FlowGroupRegRespProt = Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationResponse;
using FlowGroupRegRespJava = com.alvirel.netviz.api.dto.metadata.FlowGroupsRegistrationResponse;
using CallChainSegmentProt = Com.Ralbevel.Ee.Dto.Pb.CallChainSegment;
using CallChainSegmentJava = com.alvirel.netviz.api.dto.metadata.CallChainSegment;
using FlowGroupProt = Com.Ralbevel.Ee.Dto.Pb.FlowGroup;
using FlowGroupJava = com.alvirel.netviz.api.dto.metadata.FlowGroup;
using CallChainInterconnectProt = Com.Ralbevel.Ee.Dto.Pb.CallChainInterconnect;
using CallChainInterconnectJava = com.alvirel.netviz.api.dto.metadata.CallChainInterconnect;
using CallChainProt = Com.Ralbevel.Ee.Dto.Pb.CallChain;
using CallChainJava = com.alvirel.netviz.api.dto.metadata.CallChain;
using EntityDefinitionProt = Com.Ralbevel.Ee.Dto.Pb.EntityDefinition;
using EntityDefinitionJava = com.alvirel.ee.controller.api.dto.EntityDefinition;
using NetVizIPMetadataProt = Com.Ralbevel.Ee.Dto.Pb.NetVizIPMetadata;
using NetVizIPMetadataJava = com.alvirel.netviz.api.dto.metadata.NetVizIPMetadata;
using FlowGroupsRegistrationRequestProt = Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationRequest;
using FlowGroupsRegistrationRequestJava = com.alvirel.netviz.api.dto.metadata.FlowGroupsRegistrationRequest;
using NetVizAgentProt = Com.Ralbevel.Ee.Dto.Pb.NetVizAgent;
using NetVizAgentJava = com.alvirel.netviz.api.dto.agentconfig.NetVizAgent;
using NetVizIPMetadataPropertiesProt = Com.Ralbevel.Ee.Dto.Pb.NetVizIPMetadataProperties;
using NetVizIPMetadataPropertiesJava = com.alvirel.netviz.api.dto.metadata.NetVizIPMetadataProperties;
using NetVizAgentConfigActionProt = Com.Ralbevel.Ee.Dto.Pb.NetVizAgentConfigAction;
using NetVizAgentConfigActionJava = com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigAction;
using NetVizPacketCaptureSettingsJava = com.alvirel.netviz.api.dto.pcap.PacketCaptureSettings;
using PacketCaptureSettingsProt = Com.Ralbevel.Ee.Dto.Pb.PacketCaptureSettings;
using CaptureSettingsProt = Com.Ralbevel.Ee.Dto.Pb.CaptureSettings;
using StorageSettingsProt = Com.Ralbevel.Ee.Dto.Pb.StorageSettings;
using RemoteServerSettingsProt = Com.Ralbevel.Ee.Dto.Pb.RemoteServerSettings;
using CaptureSettingsJava = com.alvirel.netviz.api.dto.pcap.CaptureSettings;
using StorageSettingsJava = com.alvirel.netviz.api.dto.pcap.StorageSettings;
using RemoteServerSettingsJava = com.alvirel.netviz.api.dto.pcap.RemoteServerSettings;
using NetVizAgentConfigActionStatusProt = Com.Ralbevel.Ee.Dto.Pb.NetVizAgentConfigActionStatus;
using NetVizAgentConfigActionStatusJava = com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigActionStatus;
using NetVizAgentConfigurationProt = Com.Ralbevel.Ee.Dto.Pb.NetVizAgentConfiguration;
using NetVizAgentConfigurationJava = com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfiguration;
using Int64CollectionProt = Com.Ralbevel.Ee.Dto.Pb.Int64Collection;
using FlowGroupsRegistrationRequestCollectionProt = Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationRequestCollection;
using NetVizIPMetadataCollectionProt = Com.Ralbevel.Ee.Dto.Pb.NetVizIPMetadataCollection;
using StringToNetVizAgentConfigActionMapProt = Com.Ralbevel.Ee.Dto.Pb.StringToNetVizAgentConfigActionMap;
using StringToNetVizAgentConfigActionPair = Com.Ralbevel.Ee.Dto.Pb.StringToNetVizAgentConfigActionPair;
using LongToNetVizAgentConfigActionStatusMapProt = Com.Ralbevel.Ee.Dto.Pb.LongToNetVizAgentConfigActionStatusMap;
using LongToNetVizAgentConfigActionStatusPair = Com.Ralbevel.Ee.Dto.Pb.LongToNetVizAgentConfigActionStatusPair;
using BooleanProt = Com.Ralbevel.Ee.Dto.Pb.Boolean;
using LongProt = Com.Ralbevel.Ee.Dto.Pb.Long;


namespace com.ralbevel.ee.rest.controller.request.spi
{
    /// <summary>
    /// The class keeps no fields, so every result depends only on the arguments. The extension
    /// methods at the end (Map, ToPrimitives, ToNullables, ToEnum, ToNullableEnum) are the shared
    /// machinery the converters use for sequences and enum strings.
    /// </summary>
    internal static class NetVizControllerConfigurationProtobufHelper
    {
        #region Registration

        #region flowGroupsRegistrationRequest

        #region flowGroupsRegistrationResponse
        /// <summary>
        /// Each repeated field is filled by a collection initializer, which appends every item of
        /// the returned sequence. fgrr and its segment list must be non-null, because Map
        /// enumerates the list directly. The four map-valued getters may return null, since the
        /// pair helpers turn a null map into an empty list.
        /// </summary>
        public static FlowGroupRegRespProt flowGroupsRegistrationResponseToProto(FlowGroupRegRespJava fgrr)
        {
            return new FlowGroupRegRespProt()
            {
                NetworkLinksByFlowGroup =
                {
                    flowGroupToRepeatedInt64PairToProto(fgrr.getNetworkLinksByFlowGroup())
                },
                CallChainSegments =
                {
                    fgrr.getCallChainSegments().Map(callChainSegmentToProto)
                },
                CallChainSegmentsByFlowGroup =
                {
                    flowGroupToRepeatedCallChainSegmentPairToProto(fgrr.getCallChainSegmentsByFlowGroup())
                },
                DeletedFlowGroupNetworkLinkMappings =
                {
                    flowGroupToRepeatedInt64PairToProto(fgrr.getDeletedFlowGroupNetworkLinkMappings())
                },
                DeletedFlowGroupCallChainSegmentMappings =
                {
                    flowGroupToRepeatedCallChainSegmentPairToProto(
                            fgrr.getDeletedFlowGroupCallChainSegmentMappings())
                }
            };
        }

        /// <summary>
        /// A null message and a message that serializes to zero bytes both come back as null rather
        /// than as an empty response. Otherwise each map argument is a fresh, possibly empty map,
        /// because the pair helpers never return null.
        /// </summary>
        public static FlowGroupRegRespJava flowGroupsRegistrationResponseFromProto(FlowGroupRegRespProt message)
        {
            if (message == null || message.CalculateSize() == 0)
            {
                return null;
            }
            return new FlowGroupRegRespJava(
                    flowGroupToRepeatedInt64PairFromProto(message.NetworkLinksByFlowGroup),
                    message.CallChainSegments.Map(callChainSegmentFromProto),
                    flowGroupToRepeatedCallChainSegmentPairFromProto(message.CallChainSegmentsByFlowGroup),
                    flowGroupToRepeatedInt64PairFromProto(message.DeletedFlowGroupNetworkLinkMappings),
                    flowGroupToRepeatedCallChainSegmentPairFromProto(
                        message.DeletedFlowGroupCallChainSegmentMappings));
        }

        /// <summary>
        /// Flattens the map into one pair per key, with the key converted by flowGroupToProto and
        /// the value holding the ids. Null ids are dropped by ToPrimitives, so a value of {7, null,
        /// 9} is sent as [7, 9]. Pair order follows the enumeration order of map.Keys. A null map
        /// gives an empty list, but each value collection must be non-null, because ToPrimitives
        /// enumerates it.
        /// </summary>
        public static IList<FlowGroupToRepeatedInt64Pair> flowGroupToRepeatedInt64PairToProto(
                ADMap<FlowGroupJava, ICollection<long?>> map)
        {
            var res = new List<FlowGroupToRepeatedInt64Pair>();
            if (map == null)
                return res;

            foreach (var fg in map.Keys)
            {
                var pair = new FlowGroupToRepeatedInt64Pair()
                {
                    Key = flowGroupToProto(fg)
                };
                // pair.Value is the repeated field of the generated pair. Adding a sequence
                // appends every id the lazy ToPrimitives iterator yields, and it runs at this
                // point.
                pair.Value.Add(map.get(fg).ToPrimitives());
                res.Add(pair);
            }

            return res;
        }

        /// <summary>
        /// Rebuilds the map from the pairs, one entry per pair, with each id wrapped back as long?.
        /// A pair whose flow group message is unset or all-default turns into a null key, because
        /// flowGroupFromProto returns null for it. A null list gives an empty map.
        /// </summary>
        public static ADMap<FlowGroupJava, ICollection<long?>>
                flowGroupToRepeatedInt64PairFromProto(IList<FlowGroupToRepeatedInt64Pair> pairs)
        {
            var res = new ADHashMap<FlowGroupJava, ICollection<long?>>();
            if (pairs == null)
                return res;

            foreach (var pair in pairs)
            {
                var fg = flowGroupFromProto(pair.Key);
                res.Add(fg, new ADHashSet<long?>(pair.Value.ToNullables()));
            }

            return res;
        }

        /// <summary>
        /// Works like the Int64 variant, but each segment of a key is converted separately through
        /// callChainSegmentToProto and gathered in a list sized to the segment count. A null map
        /// gives an empty list. Each value collection, and every segment in it, must be non-null.
        /// </summary>
        public static IList<FlowGroupToRepeatedCallChainSegmentPair>
                flowGroupToRepeatedCallChainSegmentPairToProto(
                        ADMap<FlowGroupJava, ICollection<CallChainSegmentJava>> map)
        {
            var res = new List<FlowGroupToRepeatedCallChainSegmentPair>();
            if (map == null)
                return res;

            foreach (var fg in map.Keys)
            {
                var pair = new FlowGroupToRepeatedCallChainSegmentPair()
                {
                    Key = flowGroupToProto(fg)
                };
                var list = new List<CallChainSegmentProt>(map.get(fg).Count);
                foreach (var o in map.get(fg))
                {
                    list.Add(callChainSegmentToProto(o));
                }
                pair.Value.Add(list);
                res.Add(pair);
            }

            return res;
        }

        /// <summary>
        /// Each pair becomes one map entry: a set, presized to the number of segment messages,
        /// holding the converted segments. An all-default segment message is added as a null
        /// element, because callChainSegmentFromProto returns null for it.
        /// </summary>
        public static ADMap<FlowGroupJava, ICollection<CallChainSegmentJava>>
                flowGroupToRepeatedCallChainSegmentPairFromProto(
                        IList<FlowGroupToRepeatedCallChainSegmentPair> pairs)
        {
            var res = new ADHashMap<FlowGroupJava, ICollection<CallChainSegmentJava>>();
            if (pairs == null)
                return res;

            foreach (var pair in pairs)
            {
                var valueProt = pair.Value;
                var value = new ADHashSet<CallChainSegmentJava>(valueProt.Count);
                foreach (var ccs in valueProt)
                {
                    value.Add(callChainSegmentFromProto(ccs));
                }
                res.Add(flowGroupFromProto(pair.Key), value);
            }

            return res;
        }
        #endregion
        /// <summary>
        /// The nullable flow group type goes through NullableToString, so a missing type is sent as
        /// an empty string. flowGroupFromProto turns that empty string back into null through
        /// ToNullableEnum. fg must be non-null.
        /// </summary>
        public static FlowGroupProt flowGroupToProto(FlowGroupJava fg)
        {
            return new FlowGroupProt()
            {
                Id = fg.getId(),
                SrcIP = fg.getSrcIP(),
                DestIP = fg.getDestIP(),
                DestPort = fg.getDestPort(),
                Protocol = fg.getProtocol(),
                FlowGroupType = NullableToString(fg.getFlowGroupType()),
                CreatedOn = fg.getCreatedOn(),
                ModifiedOn = fg.getModifiedOn(),
                ApplicationId = fg.getApplicationId()
            };
        }

        /// <summary>
        /// Returns null when every field is at its default, since CalculateSize is then zero. For
        /// example, a flow group with id 0 and all other fields unset comes back as null, not as an
        /// object.
        /// </summary>
        public static FlowGroupJava flowGroupFromProto(FlowGroupProt message)
        {
            if (message == null || message.CalculateSize() == 0)
            {
                return null;
            }
            // Constructor arguments follow the same field order that flowGroupToProto writes.
            return new FlowGroupJava(message.Id,
                    message.SrcIP,
                    message.DestIP,
                    message.DestPort,
                    message.Protocol,
                    message.FlowGroupType.ToNullableEnum<FlowGroupType>(),
                    message.CreatedOn,
                    message.ModifiedOn,
                    message.ApplicationId);
        }

        /// <summary>
        /// Direction is written with plain ToString and read back with ToEnum, which has no
        /// empty-string case. The receiving side therefore needs a name that Enum.Parse accepts.
        /// The interconnect is converted recursively, and it must be non-null because its converter
        /// reads getters directly.
        /// </summary>
        public static CallChainSegmentProt callChainSegmentToProto(CallChainSegmentJava ccs)
        {
            return new CallChainSegmentProt()
            {
                Id = ccs.getId(),
                Interconnect = callChainInterconnectToProto(ccs.getInterconnect()),
                Direction = ccs.getDirection().ToString(),
                ApplicationId = ccs.getApplicationId(),
                CreatedOn = ccs.getCreatedOn(),
                ModifiedOn = ccs.getModifiedOn(),
                Unmapped = ccs.isUnmapped()
            };
        }

        /// <summary>
        /// Empty messages become null. The nested interconnect converts the same way and may itself
        /// come back as null when its message is unset or all-default.
        /// </summary>
        public static CallChainSegmentJava callChainSegmentFromProto(CallChainSegmentProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            // Direction must hold a valid enum name here. An empty or unknown value makes
            // Enum.Parse throw instead of producing null.
            return new CallChainSegmentJava(msg.Id,
                    callChainInterconnectFromProto(msg.Interconnect),
                    msg.Direction.ToEnum<CallChainDirection>(),
                    msg.ApplicationId,
                    msg.CreatedOn,
                    msg.ModifiedOn,
                    msg.Unmapped
                    );
        }

        /// <summary>
        /// The middle step of the segment chain. It converts the call chain through
        /// callChainToProto and writes the interconnect type with ToString, which
        /// callChainInterconnectFromProto parses back with ToEnum.
        /// </summary>
        public static CallChainInterconnectProt callChainInterconnectToProto(CallChainInterconnectJava cci)
        {
            return new CallChainInterconnectProt()
            {
                Id = cci.getId(),
                CallChain = callChainToProto(cci.getCallChain()),
                ApplicationId = cci.getApplicationId(),
                Type = cci.getType().ToString()
            };
        }

        /// <summary>
        /// Like the other FromProto methods, this returns null for an empty message. The call chain
        /// inside is converted separately and can be null on its own.
        /// </summary>
        public static CallChainInterconnectJava callChainInterconnectFromProto(CallChainInterconnectProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            return new CallChainInterconnectJava(msg.Id,
                    callChainFromProto(msg.CallChain),
                    msg.ApplicationId,
                    msg.Type.ToEnum<CallChainInterconnectType>());
        }

        /// <summary>
        /// Both the source and destination entity must be non-null, because entityDefinitionToProto
        /// reads their getters without a check.
        /// </summary>
        public static CallChainProt callChainToProto(CallChainJava cc)
        {
            return new CallChainProt()
            {
                SourceEntity = entityDefinitionToProto(cc.getSourceEntity()),
                DestEntity = entityDefinitionToProto(cc.getDestEntity()),
                ApplicationId = cc.getApplicationId()
            };
        }

        /// <summary>
        /// Each entity converts independently, so a call chain can come back with one side null if
        /// that entity's message was empty.
        /// </summary>
        public static CallChainJava callChainFromProto(CallChainProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            return new CallChainJava(entityDefinitionFromProto(msg.SourceEntity),
                    entityDefinitionFromProto(msg.DestEntity),
                    msg.ApplicationId);
        }

        /// <summary>
        /// A missing entity type is sent as an empty string through NullableToString, and
        /// entityDefinitionFromProto restores it as null.
        /// </summary>
        public static EntityDefinitionProt entityDefinitionToProto(EntityDefinitionJava ed)
        {
            return new EntityDefinitionProt()
            {
                EntityId = ed.getEntityId(),
                EntityType = NullableToString(ed.getEntityType())
            };
        }

        public static EntityDefinitionJava entityDefinitionFromProto(EntityDefinitionProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            // The constructor takes the entity type first and the id second, which is the reverse
            // of the field order in entityDefinitionToProto.
            return new EntityDefinitionJava(msg.EntityType.ToNullableEnum<EntityType>(), msg.EntityId);
        }




        
        /// <summary>
        /// The segment goes through the shared segment converter, and each flow group is mapped
        /// through flowGroupToProto into the repeated field. The flow group collection must be
        /// non-null for Map to enumerate it.
        /// </summary>
        public static FlowGroupsRegistrationRequestProt flowGroupsRegistrationRequestToProto(
                FlowGroupsRegistrationRequestJava fgrr)
        {
            return new FlowGroupsRegistrationRequestProt()
            {
                CallChainSegment = callChainSegmentToProto(fgrr.getCallChainSegment()),
                FlowGroups =
                {
                    fgrr.getFlowGroups().Map(flowGroupToProto)
                },
                NodeId = fgrr.getNodeId(),
                UnmappingRequest = fgrr.isUnmappingRequest()
            };
        }

        /// <summary>
        /// The converted flow groups are gathered into an ADConcurrentHashSet. Any all-default flow
        /// group message becomes a null element, and an empty segment message becomes a null
        /// segment.
        /// </summary>
        public static FlowGroupsRegistrationRequestJava flowGroupsRegistrationRequestFromProto(
                FlowGroupsRegistrationRequestProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            return new FlowGroupsRegistrationRequestJava(
                    callChainSegmentFromProto(msg.CallChainSegment),
                    new ADConcurrentHashSet<FlowGroupJava>(msg.FlowGroups.Map(flowGroupFromProto)),
                    msg.NodeId,
                    msg.UnmappingRequest);
        }
        #endregion

        #region NetVizAgentConfiguration
        /// <summary>
        /// IP addresses are copied into the repeated field as a sequence. DMM mode and state are
        /// written as enum names with ToString, and netVizAgentFromProto parses them back with
        /// ToEnum, so both must carry a valid name.
        /// </summary>
        public static NetVizAgentProt netVizAgentToProto(NetVizAgentJava nva)
        {
            NetVizAgentProt proto = new NetVizAgentProt()
            {
                Id = nva.getId(),
                UniqueHostId = nva.getUniqueHostId(),
                LastUpdateTimestamp = nva.getLastUpdateTimestamp(),
                HostName = nva.getHostName(),
                Version = nva.getVersion(),
                OsName = nva.getOsName(),
                OsVersion = nva.getOsVersion(),
                LastStart = nva.getLastStart(),
                InstallDir = nva.getInstallDir(),
                InstallTime = nva.getInstallTime(),
                ProcessID = nva.getProcessID(),
                IpAddresses =
                {
                    nva.getIpAddresses().AsEnumerable()
                },
                NetVizDmmMode = nva.getNetVizDmmMode().ToString(),
                State = nva.getState().ToString(),
                ConfigurationSettings = nva.getConfigurationSettings()
            };

            return proto;
        }

        public static NetVizAgentJava netVizAgentFromProto(NetVizAgentProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }

            // The repeated IpAddresses field is passed to the constructor as it stands. Mode and
            // state are parsed without regard to letter case, and they throw if the string is
            // empty or unknown.
            return new NetVizAgentJava(msg.Id,
                    msg.UniqueHostId,
                    msg.LastUpdateTimestamp,
                    msg.HostName,
                    msg.Version,
                    msg.OsName,
                    msg.OsVersion,
                    msg.LastStart,
                    msg.InstallDir,
                    msg.InstallTime,
                    msg.ProcessID,
                    msg.IpAddresses,
                    msg.NetVizDmmMode.ToEnum<NetVizDMMMode>(),
                    msg.State.ToEnum<AgentState>(),
                    msg.ConfigurationSettings);
        }



        /// <summary>
        /// Properties go through a helper that accepts null, but the entity must be non-null,
        /// because entityDefinitionToProto reads its getters directly.
        /// </summary>
        public static NetVizIPMetadataProt netVizIPMetadataToProto(NetVizIPMetadataJava nvim)
        {
            return new NetVizIPMetadataProt()
            {
                Id = nvim.getId(),
                Ip = nvim.getIp(),
                Fqdn = nvim.getFqdn(),
                Properties = netVizIPMetadataPropertiesToProto(nvim.getProperties()),
                Entity = entityDefinitionToProto(nvim.getEntity()),
                CreatedOn = nvim.getCreatedOn(),
                ModifiedOn = nvim.getModifiedOn(),
                ApplicationId = nvim.getApplicationId()
            };
        }

        public static NetVizIPMetadataJava netVizIPMetadataFromProto(NetVizIPMetadataProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            // Properties and entity each convert independently and can come back as null when
            // their sub-message is unset or all-default.
            return new NetVizIPMetadataJava(msg.Id,
                    msg.Ip,
                    msg.Fqdn,
                    netVizIPMetadataPropertiesFromProto(msg.Properties),
                    entityDefinitionFromProto(msg.Entity),
                    msg.CreatedOn,
                    msg.ModifiedOn,
                    msg.ApplicationId);
                }

        /// <summary>
        /// A null properties object becomes an empty message rather than null. That empty message
        /// serializes to zero bytes, so netVizIPMetadataPropertiesFromProto returns null for it. A
        /// properties object with Flag false also serializes to zero bytes, so it too comes back as
        /// null.
        /// </summary>
        public static NetVizIPMetadataPropertiesProt netVizIPMetadataPropertiesToProto(
                NetVizIPMetadataPropertiesJava nvimp)
        {
            if (nvimp != null)
            {
                return new NetVizIPMetadataPropertiesProt()
                {
                    Flag = nvimp.isFlag()
                };
            }
            else
            {
                return new NetVizIPMetadataPropertiesProt();
            }
        }

        public static NetVizIPMetadataPropertiesJava netVizIPMetadataPropertiesFromProto(
                NetVizIPMetadataPropertiesProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            // Reached only when Flag is true, because a false flag leaves the message empty and
            // returns null above.
            return new NetVizIPMetadataPropertiesJava(msg.Flag);
        }

        /// <summary>
        /// The three enum-valued fields are written as names, with string.Empty as the fallback.
        /// netVizAgentConfigActionFromProto parses them with ToNullableEnum, so an empty string
        /// becomes null again. The pcap settings and the action status must be non-null, because
        /// their converters read getters without a check.
        /// </summary>
        public static NetVizAgentConfigActionProt netVizAgentConfigActionToProto(
                NetVizAgentConfigActionJava nvaca)
        {
            var proto = new NetVizAgentConfigActionProt()
            {
                ConfigActionId = nvaca.getConfigActionId(),
                ConfigurationActionType = nvaca.getConfigurationActionType().ToString() ?? string.Empty,
                AgentState = nvaca.getAgentState().ToString() ?? string.Empty,
                NetVizDmmMode = nvaca.getNetVizDmmMode().ToString()?? string.Empty,
                PcapSettings = packetCaptureSettingsToProto(nvaca.getPcapSettings()),
                ActionStatus = netVizAgentConfigActionStatusToProto(nvaca.getActionStatus()),
                AgentId = nvaca.getAgentId()
            };
            return proto;
        }

        public static NetVizAgentConfigActionJava netVizAgentConfigActionFromProto(
                NetVizAgentConfigActionProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }

            // Unlike the agent converters, all three enums here use ToNullableEnum, so an empty
            // string gives null instead of an exception. An unknown name still throws.
            return new NetVizAgentConfigActionJava(msg.ConfigActionId,
                    msg.ConfigurationActionType.ToNullableEnum<NetVizAgentConfigActionType>(),
                    msg.AgentState.ToNullableEnum<AgentState>(),
                    msg.NetVizDmmMode.ToNullableEnum<NetVizDMMMode>(),
                    packetCaptureSettingsFromProto(msg.PcapSettings),
                    netVizAgentConfigActionStatusFromProto(msg.ActionStatus),
                    msg.AgentId);
        }

        /// <summary>
        /// The capture, storage and remote server settings are each converted by their own helper.
        /// None of those helpers checks for null, so all three must be present.
        /// </summary>
        public static PacketCaptureSettingsProt packetCaptureSettingsToProto(
                NetVizPacketCaptureSettingsJava pcs)
        {
            var proto = new PacketCaptureSettingsProt()
            {
                PcapId = pcs.getPcapId(),
                CaptureSettings = captureSettingsToProto(pcs.getCaptureSettings()),
                StorageSettings = storageSettingsToProto(pcs.getStorageSettings()),
                RemoteServerSettings = remoteServerSettingsToProto(pcs.getRemoteServerSettings()),
                RemoteStorageEnabled = pcs.isRemoteStorageEnabled(),
                FileNamePrefix = pcs.getFileNamePrefix(),
                CreatedOn = pcs.getCreatedOn(),
                ModifiedOn = pcs.getModifiedOn(),
                CreatedBy = pcs.getCreatedBy(),
                ModifiedBy = pcs.getModifiedBy()
            };
            return proto;
        }

        public static NetVizPacketCaptureSettingsJava packetCaptureSettingsFromProto(
                PacketCaptureSettingsProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }

            // Each nested settings object can come back as null on its own when its sub-message is
            // unset or all-default.
            return new NetVizPacketCaptureSettingsJava(msg.PcapId,
                    captureSettingsFromProto(msg.CaptureSettings),
                    storageSettingsFromProto(msg.StorageSettings),
                    remoteServerSettingsFromProto(msg.RemoteServerSettings),
                    msg.RemoteStorageEnabled,
                    msg.FileNamePrefix,
                    msg.CreatedOn,
                    msg.ModifiedOn,
                    msg.CreatedBy,
                    msg.ModifiedBy);
        }

        /// <summary>
        /// Copies the two capture limits as they are. cs must be non-null.
        /// </summary>
        public static CaptureSettingsProt captureSettingsToProto(CaptureSettingsJava cs)
        {
            return new CaptureSettingsProt()
            {
                Duration = cs.getDuration(),
                Size = cs.getSize()
            };
        }

        /// <summary>
        /// A duration and size that are both zero leave the message empty, so the result is null
        /// rather than an object with two zeros.
        /// </summary>
        public static CaptureSettingsJava captureSettingsFromProto(CaptureSettingsProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            // Constructor order is duration then size, matching the fields written by
            // captureSettingsToProto.
            return new CaptureSettingsJava(msg.Duration, msg.Size);
        }

        public static StorageSettingsProt storageSettingsToProto(StorageSettingsJava ss)
        {
            return new StorageSettingsProt()
            {
                MaxAllocatedSpace = ss.getMaxAllocatedSpace(),
                LocalPath = ss.getLocalPath()
            };
        }

        /// <summary>
        /// A zero MaxAllocatedSpace together with an unset LocalPath gives an empty message and a
        /// null result.
        /// </summary>
        public static StorageSettingsJava storageSettingsFromProto(StorageSettingsProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            return new StorageSettingsJava(msg.MaxAllocatedSpace, msg.LocalPath);
        }

        /// <summary>
        /// The selected protocol is nullable and goes through NullableToString.
        /// remoteServerSettingsFromProto turns an empty protocol string back into null through
        /// ToNullableEnum.
        /// </summary>
        public static RemoteServerSettingsProt remoteServerSettingsToProto(RemoteServerSettingsJava rss)
        {
            return new RemoteServerSettingsProt()
            {
                Host = rss.getHost(),
                Port = rss.getPort(),
                RemotePath = rss.getRemotePath(),
                RemoteUsername = rss.getRemoteUsername(),
                RemotePassword = rss.getRemotePassword(),
                SelectedProtocol = NullableToString(rss.getSelectedProtocol())
            };
        }

        public static RemoteServerSettingsJava remoteServerSettingsFromProto(RemoteServerSettingsProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            // The protocol name is parsed without regard to letter case. An empty string gives
            // null, and an unknown name throws.
            return new RemoteServerSettingsJava(
                    msg.Host,
                    msg.Port,
                    msg.RemotePath,
                    msg.RemoteUsername,
                    msg.RemotePassword,
                    msg.SelectedProtocol.ToNullableEnum<FileTransferProtocolType>());
        }

        /// <summary>
        /// The action state is nullable and is sent as an empty string when missing. The error
        /// message and timestamp are copied as they are.
        /// </summary>
        public static NetVizAgentConfigActionStatusProt netVizAgentConfigActionStatusToProto(
                NetVizAgentConfigActionStatusJava cas)
        {
            return new NetVizAgentConfigActionStatusProt()
            {
                NetVizAgentConfigActionState = NullableToString(cas.getNetVizAgentConfigActionState()),
                ErrorMessage = cas.getErrorMessage(),
                RecentTimeStamp = cas.getRecentTimeStamp()
            };
        }

        public static NetVizAgentConfigActionStatusJava netVizAgentConfigActionStatusFromProto(
                NetVizAgentConfigActionStatusProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            // The state goes back through ToNullableEnum, so the empty string written for a
            // missing state becomes null.
            return new NetVizAgentConfigActionStatusJava(
                    msg.NetVizAgentConfigActionState.ToNullableEnum<NetVizAgentConfigActionState>(),
                    msg.ErrorMessage,
                    msg.RecentTimeStamp);
        }

        /// <summary>
        /// Mode and state are written with ToString and read back with ToEnum. Each must therefore
        /// be a value whose name Enum.Parse accepts.
        /// </summary>
        public static NetVizAgentConfigurationProt netVizAgentConfigurationToProto(
                NetVizAgentConfigurationJava conf)
        {
            return new NetVizAgentConfigurationProt()
            {
                Id = conf.getId(),
                NetVizDmmMode = conf.getNetVizDmmMode().ToString(),
                State = conf.getState().ToString()
            };
        }

        public static NetVizAgentConfigurationJava netVizAgentConfigurationFromProto(
                NetVizAgentConfigurationProt msg)
        {
            if (msg == null || msg.CalculateSize() == 0)
            {
                return null;
            }
            // Unlike the action converters, this path throws if the mode or state string is empty,
            // because ToEnum has no null case.
            return new NetVizAgentConfigurationJava(
                    msg.Id,
                    msg.NetVizDmmMode.ToEnum<NetVizDMMMode>(),
                    msg.State.ToEnum<AgentState>());
        }
        #endregion

        #region Collections
        /// <summary>
        /// A null collection is treated as empty, and null elements are dropped by ToPrimitives.
        /// For example, {3, null} is sent as [3], and {null} is sent as an empty Longs list.
        /// </summary>
        public static Int64CollectionProt int64CollectionToProto(ICollection<long?> collection)
        {
            if (collection == null)
            {
                collection = new List<long?>();
            }
            
            return new Int64CollectionProt()
            {
                Longs =
                {
                    collection.ToPrimitives()
                }
            };
        }

        public static ICollection<long?> int64CollectionFromProto(Int64CollectionProt msg)
        {
            // msg must be non-null. Every element of the result has a value, because the repeated
            // field holds plain longs.
            return new List<long?>(msg.Longs.ToNullables());
        }

        public static FlowGroupsRegistrationRequestCollectionProt
                flowGroupsRegistrationRequestCollectionToProto(
                        ICollection<FlowGroupsRegistrationRequestJava> collection)
        {
            // A null input is replaced by an empty list, so the result is a message with no
            // requests rather than null.
            if (collection == null)
            {
                collection = new List<FlowGroupsRegistrationRequestJava>();
            }
            
            var msg = new FlowGroupsRegistrationRequestCollectionProt()
            {
                Requests =
                {
                    collection.Map(flowGroupsRegistrationRequestToProto)
                }
            };
            return msg;
        }

        public static ICollection<FlowGroupsRegistrationRequestJava>
                flowGroupsRegistrationRequestCollectionFromProto(
                        FlowGroupsRegistrationRequestCollectionProt msg)
        {
            // msg must be non-null. Any request message that is empty comes back as a null
            // element, because flowGroupsRegistrationRequestFromProto returns null for it.
            return new List<FlowGroupsRegistrationRequestJava>(msg.Requests.Map(
                    flowGroupsRegistrationRequestFromProto));
        }

        public static NetVizIPMetadataCollectionProt
                netVizIPMetadataCollectionToProto(
                        ICollection<NetVizIPMetadataJava> collection)
        {
            // Null is treated as an empty collection, so an empty Items message is sent. Each
            // element must be non-null for netVizIPMetadataToProto.
            if (collection == null)
            {
                collection = new List<NetVizIPMetadataJava>();
            }
            
            var msg = new NetVizIPMetadataCollectionProt()
            {
                Items =
                {
                    collection.Map(netVizIPMetadataToProto)
                }
            };
            return msg;
        }

        public static ICollection<NetVizIPMetadataJava> netVizIPMetadataCollectionFromProto(
                NetVizIPMetadataCollectionProt msg)
        {
            // Empty metadata messages turn into null entries in the returned list. The list keeps
            // the same length and order as Items.
            return new List<NetVizIPMetadataJava>(msg.Items.Map(netVizIPMetadataFromProto));
        }

        /// <summary>
        /// Each key is written as its enum name and each value through
        /// netVizAgentConfigActionToProto. Pair order follows map.Keys. The map and every value
        /// must be non-null, because there is no guard for either.
        /// </summary>
        public static StringToNetVizAgentConfigActionMapProt
                netVizAgentConfigActionTypeToNetVizAgentConfigActionMapToProto(
                        ADMap<NetVizAgentConfigActionType, NetVizAgentConfigActionJava> map)
        {
            var pairs = new List<StringToNetVizAgentConfigActionPair>();
            foreach (var key in map.Keys)
            {
                var value = map.get(key);
                StringToNetVizAgentConfigActionPair pair = new StringToNetVizAgentConfigActionPair()
                {
                    Key = key.ToString(),
                    Value = netVizAgentConfigActionToProto(value)
                };
                pairs.Add(pair);
            }
            var msg = new StringToNetVizAgentConfigActionMapProt()
            {
                Pairs =
                {
                    pairs
                }
            };
            return msg;
        }

        /// <summary>
        /// Keys are parsed with ToEnum, without regard to letter case, and an unknown name throws.
        /// A value whose message is empty is stored as null. msg must be non-null.
        /// </summary>
        public static ADMap<NetVizAgentConfigActionType, NetVizAgentConfigActionJava>
                netVizAgentConfigActionTypeToNetVizAgentConfigActionMapFromProto(
                        StringToNetVizAgentConfigActionMapProt msg)
        {
            var map = new ADHashMap<NetVizAgentConfigActionType, NetVizAgentConfigActionJava>();
            foreach (var pair in msg.Pairs)
            {
                var key = pair.Key.ToEnum<NetVizAgentConfigActionType>();
                var value = netVizAgentConfigActionFromProto(pair.Value);
                map.Add(key, value);
            }
            return map;
        }

        /// <summary>
        /// Keys are unwrapped with .Value, so every key in the map must be non-null. Each value
        /// goes through netVizAgentConfigActionStatusToProto, which also requires it to be
        /// non-null.
        /// </summary>
        public static LongToNetVizAgentConfigActionStatusMapProt
                longToNetVizAgentConfigActionStatusMapToProto(
                        ADMap<long?, NetVizAgentConfigActionStatusJava> map)
        {
            var pairs = new List<LongToNetVizAgentConfigActionStatusPair>();
            foreach (var key in map.Keys)
            {
                var value = map.get(key);
                LongToNetVizAgentConfigActionStatusPair pair = new LongToNetVizAgentConfigActionStatusPair()
                {
                    Key = key.Value,
                    Value = netVizAgentConfigActionStatusToProto(value)
                };
                pairs.Add(pair);
            }
            var msg = new LongToNetVizAgentConfigActionStatusMapProt()
            {
                Pairs =
                {
                    pairs
                }
            };
            return msg;
        }

        public static ADMap<long?, NetVizAgentConfigActionStatusJava>
                longToNetVizAgentConfigActionStatusMapFromProto(
                        LongToNetVizAgentConfigActionStatusMapProt msg)
        {
            ADMap<long?, NetVizAgentConfigActionStatusJava> map = new ADHashMap<long?, NetVizAgentConfigActionStatusJava>();
            foreach (var pair in msg.Pairs)
            {
                // Each plain long key from the wire is wrapped as long? to match the map's key
                // type.
                var key = new long?(pair.Key);
                // An empty status message gives a null value, which is still stored under its key.
                var value = netVizAgentConfigActionStatusFromProto(pair.Value);
                map.put(key, value);
            }
            return map;
        }
        #endregion

        #region Wrapped types
        /// <summary>
        /// Wraps a single bool in a message so it can travel on its own.
        /// </summary>
        public static BooleanProt booleanToProto(bool b)
        {
            return new BooleanProt()
            {
                Value = b
            };
        }

        /// <summary>
        /// msg must be non-null. An unset wrapper reads as false.
        /// </summary>
        public static bool booleanFromProto(BooleanProt msg)
        {
            return msg.Value;
        }

        /// <summary>
        /// Wraps a single long the same way booleanToProto wraps a bool.
        /// </summary>
        public static LongProt longToProto(long l)
        {
            return new LongProt()
            {
                Value = l
            };
        }
        
        /// <summary>
        /// msg must be non-null. An unset wrapper reads as 0.
        /// </summary>
        public static long longFromProto(LongProt msg)
        {
            return msg.Value;
        }
        #endregion
        #endregion

        #region Extensions
        /// <summary>
        /// Applies f to each item in order and collects the results eagerly into a new ADArrayList.
        /// This is why the converters can pass its result straight into repeated fields and
        /// constructors. s must be non-null.
        /// </summary>
        public static ICollection<U> Map<T, U>(this IEnumerable<T> s, Func<T, U> f)
        {
            var res = new ADArrayList<U>();
            foreach (var item in s)
            {
                res.Add(f(item));
            }
            return res;
        }

        /// <summary>
        /// Yields only the elements that have a value, unwrapped. {1, null, 3} gives 1 and 3. The
        /// iterator is lazy, so the source is read only when the result is enumerated, for example
        /// when a repeated field's Add consumes it.
        /// </summary>
        public static IEnumerable<T> ToPrimitives<T>(this IEnumerable<T?> s) where T : struct
        {
            var it = s.GetEnumerator();
            while (it.MoveNext())
            {
                var item = it.Current;
                if (item != null)
                {
                    yield return item.Value;
                }
            }
        }

        /// <summary>
        /// Lazily wraps each value as T?. None of the yielded items is null, so this reverses
        /// ToPrimitives except for the null entries that ToPrimitives dropped.
        /// </summary>
        public static IEnumerable<T?> ToNullables<T>(this IEnumerable<T> s) where T : struct
        {
            foreach (var item in s)
            {
                yield return item;
            }
        }

        public static T ToEnum<T>(this String value)
        {
            // The parse ignores letter case, so a string that differs from a member name only in
            // case still matches. A null string throws ArgumentNullException, and an empty or
            // unknown name throws ArgumentException.
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Treats null and empty strings as no value and returns null for them. Any other string is
        /// parsed exactly as ToEnum parses it, including throwing on unknown names. This is the
        /// counterpart of NullableToString.
        /// </summary>
        public static T? ToNullableEnum<T>(this String value) where T : struct
        {
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// A missing value becomes string.Empty, and a present one becomes its ToString text, which
        /// is the member name for an enum. ToNullableEnum reverses this, so null survives the round
        /// trip as an empty string.
        /// </summary>
        private static string NullableToString<T>(T? nullable) where T : struct
        {
            if (nullable == null)
            {
                return string.Empty;
            }
            return nullable.ToString();
        }
        #endregion
    }
}
