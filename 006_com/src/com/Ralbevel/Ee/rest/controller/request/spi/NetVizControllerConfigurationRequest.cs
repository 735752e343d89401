/*
 * Carries a network-visibility agent's configuration exchange with the controller as a keyed
 * payload of protobuf-encoded entries. Each setter turns a DTO or primitive into its protobuf
 * message through NetVizControllerConfigurationProtobufHelper, serializes it with ToByteArray and
 * stores the bytes under a fixed string key. The matching getter fetches the first value under
 * that key, parses it with the generated message parser and converts it back through the helper. A
 * getter and its setter must therefore agree on both the key string and the message type. One
 * constructor wraps a controller response to be read, and the other addresses the controller and
 * prepares a payload for the setters to fill.
 */
using System.Collections.Generic;

using com.alvirel.ee.controller.api.constants;

using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi.controller;

using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.collections;

using Com.Ralbevel.Ee.Dto.Pb;
using Google.Protobuf;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;

namespace com.ralbevel.ee.rest.controller.request.spi
{
    /// <summary>
    /// Declares no fields of its own: every value lives in the Payload inherited from
    /// AProtoBufControllerRequest and is reached only through its string keys.
    /// </summary>
    class NetVizControllerConfigurationRequest : AProtoBufControllerRequest, INetVizControllerConfigurationRequest
    {
        /// <summary>
        /// Passed to the base constructor as the request suffix. Because it is a public const, its
        /// value is copied into any assembly that references it, so a change only reaches those
        /// assemblies once they are rebuilt.
        /// </summary>
        public const string NETVIZ_AGENT_CONFIGURATION_SUFFIX_PROTOBUF = "netvizagentconfiguration_PB_";

        /// <summary>
        /// Used on the receiving side: the object is built from an IHttpExecutionResponse, and the
        /// getters below then decode entries from Payload.
        /// </summary>
        public NetVizControllerConfigurationRequest(IHttpExecutionResponse response, ILogger logger) : base(response, logger)
        {
        }

        /// <summary>
        /// Used on the sending side: machineId, accountKey and the suffix constant go to the base,
        /// and the object is then made ready for the setters.
        /// </summary>
        public NetVizControllerConfigurationRequest(HttpCommunicator controller, string machineId, string accountKey, ILogger logger)
            : base(controller, machineId, accountKey, NETVIZ_AGENT_CONFIGURATION_SUFFIX_PROTOBUF, logger)
        {
            // Runs after the base constructor has finished, so the payload is prepared before any
            // setter adds an entry to it.
            CreatePayload();
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#getFlowGroupsRegistrationsResponse()
         */
        public com.alvirel.netviz.api.dto.metadata.FlowGroupsRegistrationResponse getFlowGroupsRegistrationsResponse()
        {
            // A missing key returns null rather than an empty response. A zero-length entry is not
            // null, so it is still parsed, giving a message with every field at its default.
            byte[] flowGroupsRegistrationResponseArray = Payload.GetFirstValueByKey("NETVIZ_FLOWGROUPS_REG_RESPONSE");
            if (flowGroupsRegistrationResponseArray == null)
                return null;
            // ParseFrom throws InvalidProtocolBufferException when the bytes are not a valid
            // message, so a damaged entry surfaces as an exception, not as null.
            Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationResponse pb =
                Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationResponse.Parser.ParseFrom(flowGroupsRegistrationResponseArray);

            // The protobuf type and the returned DTO share a simple name, which is why both are
            // written fully qualified; the helper maps one onto the other.
            return NetVizControllerConfigurationProtobufHelper.flowGroupsRegistrationResponseFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setFlowGroupsRegistrationsResponse(com.ralbevel.ee.agent.appagent.services.com.dto.metadata.FlowGroupsRegistrationResponse)
         */
        public void setFlowGroupsRegistrationsResponse(com.alvirel.netviz.api.dto.metadata.FlowGroupsRegistrationResponse response)
        {
            Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationResponse pb =
                NetVizControllerConfigurationProtobufHelper.flowGroupsRegistrationResponseToProto(response);
            // Uses NETVIZ_FLOWGROUPS_REG_RESPONSE, the same key getFlowGroupsRegistrationsResponse
            // reads, so renaming either one breaks the round trip.
            Payload.AddEntry("NETVIZ_FLOWGROUPS_REG_RESPONSE", pb.ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setActiveFlowGroupRequests(java.util.Collection)
         */
        public void setActiveFlowGroupRequests(ICollection<long?> requests)
        {
            // The active flow-group ids are packed into one Int64Collection message, and
            // getActiveFlowGroupRequests reads them back from this same key.
            Payload.AddEntry("NETVIZ_ACTIVE_FLOWGROUPS", NetVizControllerConfigurationProtobufHelper.int64CollectionToProto(requests).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#getActiveFlowGroupRequests()
         */
        public ICollection<long?> getActiveFlowGroupRequests()
        {
            byte[] flowGroupsProtobufArray = Payload.GetFirstValueByKey("NETVIZ_ACTIVE_FLOWGROUPS");
            if (flowGroupsProtobufArray == null)
                return null;
            // Protobuf bytes carry no type name, so only the key decides that these bytes are read
            // as an Int64Collection.
            Int64Collection pb = Int64Collection.Parser.ParseFrom(flowGroupsProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.int64CollectionFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#getFlowGroupsRegistrationRequests()
         */
        public ICollection<com.alvirel.netviz.api.dto.metadata.FlowGroupsRegistrationRequest> getFlowGroupsRegistrationRequests()
        {
            // Returns null, not an empty collection, when there is no
            // NETVIZ_FLOWGROUPS_REG_REQUEST entry.
            byte[] regRequestsProtobufArray = Payload.GetFirstValueByKey("NETVIZ_FLOWGROUPS_REG_REQUEST");
            if (regRequestsProtobufArray == null)
                return null;
            // The whole list arrives as one FlowGroupsRegistrationRequestCollection message, not
            // as one entry per request.
            FlowGroupsRegistrationRequestCollection pb = FlowGroupsRegistrationRequestCollection.Parser.ParseFrom(regRequestsProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.flowGroupsRegistrationRequestCollectionFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setFlowGroupsRegistrationRequests(java.util.Collection)
         */
        public void setFlowGroupsRegistrationRequests(
            ICollection<com.alvirel.netviz.api.dto.metadata.FlowGroupsRegistrationRequest> requests)
        {
            // Writes the list as a single message under the key that
            // getFlowGroupsRegistrationRequests parses.
            Payload.AddEntry("NETVIZ_FLOWGROUPS_REG_REQUEST",
                NetVizControllerConfigurationProtobufHelper.flowGroupsRegistrationRequestCollectionToProto(requests).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#getAgentInfo()
         */
        public com.alvirel.netviz.api.dto.agentconfig.NetVizAgent getAgentInfo()
        {
            // Agent metadata round-trips through the protobuf NetVizAgent message under
            // NETVIZ_AGENT_METADATA.
            byte[] agentProtobufArray = Payload.GetFirstValueByKey("NETVIZ_AGENT_METADATA");
            if (agentProtobufArray == null)
                return null;
            Com.Ralbevel.Ee.Dto.Pb.NetVizAgent pb = Com.Ralbevel.Ee.Dto.Pb.NetVizAgent.Parser.ParseFrom(agentProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.netVizAgentFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setAgentInfo(com.ralbevel.ee.agent.appagent.services.com.dto.NetVizAgent)
         */
        public void setAgentInfo(com.alvirel.netviz.api.dto.agentconfig.NetVizAgent agent)
        {
            // The helper's protobuf NetVizAgent is serialized here, and getAgentInfo turns it back
            // into the DTO.
            Payload.AddEntry("NETVIZ_AGENT_METADATA", NetVizControllerConfigurationProtobufHelper.netVizAgentToProto(agent).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setIPMetadataRegistrationRequests(java.util.Collection)
         */
        public void setIPMetadataRegistrationRequests(
            ICollection<com.alvirel.netviz.api.dto.metadata.NetVizIPMetadata> ipMetadataRegistrationRequests)
        {
            // The key is the plain IP_METADATA, without the NETVIZ_ prefix that most other entries
            // use; getIPMetadataRegistrationRequests must match it exactly.
            Payload.AddEntry("IP_METADATA",
                NetVizControllerConfigurationProtobufHelper.netVizIPMetadataCollectionToProto(ipMetadataRegistrationRequests).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#getIPMetadataRegistrationRequests()
         */
        public ICollection<com.alvirel.netviz.api.dto.metadata.NetVizIPMetadata> getIPMetadataRegistrationRequests()
        {
            // Returns null when no IP metadata entry exists; otherwise the bytes are parsed as one
            // NetVizIPMetadataCollection holding every item.
            byte[] ipMetadataProtobufArray = Payload.GetFirstValueByKey("IP_METADATA");
            if (ipMetadataProtobufArray == null)
                return null;
            Com.Ralbevel.Ee.Dto.Pb.NetVizIPMetadataCollection pb =
                Com.Ralbevel.Ee.Dto.Pb.NetVizIPMetadataCollection.Parser.ParseFrom(ipMetadataProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.netVizIPMetadataCollectionFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#getAgentConfigActions()
         */
        public ADMap<com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigActionType, com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigAction> getAgentConfigActions()
        {
            // Returns null, not an empty map, when no NETVIZ_AGENT_CONFIG_ACTION entry exists.
            byte[] agentConfigActionsProtobufArray = Payload.GetFirstValueByKey("NETVIZ_AGENT_CONFIG_ACTION");
            if (agentConfigActionsProtobufArray == null)
                return null;
            // The map travels as a StringToNetVizAgentConfigActionMap message, and the helper
            // converts it to the ADMap keyed by NetVizAgentConfigActionType.
            StringToNetVizAgentConfigActionMap pb = StringToNetVizAgentConfigActionMap.Parser.ParseFrom(agentConfigActionsProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.netVizAgentConfigActionTypeToNetVizAgentConfigActionMapFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setAgentConfigActions(java.util.Map)
         */
        public void setAgentConfigActions(ADMap<com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigActionType, com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigAction> agentConfigActions)
        {
            // The ADMap is passed through the matching ToProto helper, so reads and writes use the
            // same message type under NETVIZ_AGENT_CONFIG_ACTION.
            Payload.AddEntry("NETVIZ_AGENT_CONFIG_ACTION",
                NetVizControllerConfigurationProtobufHelper.netVizAgentConfigActionTypeToNetVizAgentConfigActionMapToProto(agentConfigActions).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#getAgentConfiguration()
         */
        public com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfiguration getAgentConfiguration()
        {
            // The full agent configuration is stored as one NetVizAgentConfiguration message; a
            // missing entry returns null.
            byte[] agentConfigurationArray = Payload.GetFirstValueByKey("NETVIZ_AGENT_CONFIGURATION");
            if (agentConfigurationArray == null)
                return null;
            Com.Ralbevel.Ee.Dto.Pb.NetVizAgentConfiguration pb =
                Com.Ralbevel.Ee.Dto.Pb.NetVizAgentConfiguration.Parser.ParseFrom(agentConfigurationArray);

            return NetVizControllerConfigurationProtobufHelper.netVizAgentConfigurationFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setAgentConfiguration(com.ralbevel.ee.agent.appagent.services.com.dto.agentconfig.NetVizAgentConfiguration)
         */
        public void setAgentConfiguration(
            com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfiguration agentConfiguration)
        {
            // Overwrites nothing in the DTO itself: only its protobuf encoding is added to Payload
            // under NETVIZ_AGENT_CONFIGURATION.
            Payload.AddEntry("NETVIZ_AGENT_CONFIGURATION", NetVizControllerConfigurationProtobufHelper.netVizAgentConfigurationToProto(agentConfiguration).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#getConfigActionStatus()
         */
        public ADMap<long?, com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigActionStatus> getConfigActionStatus()
        {
            // Returns null, not an empty map, when the CONFIG_STATUS entry is absent.
            byte[] configStatusByIdProtobufArray = Payload.GetFirstValueByKey("CONFIG_STATUS");
            if (configStatusByIdProtobufArray == null)
                return null;
            // The statuses, keyed by numeric id, are parsed from a
            // LongToNetVizAgentConfigActionStatusMap and rebuilt as an ADMap by the helper.
            LongToNetVizAgentConfigActionStatusMap pb =
                LongToNetVizAgentConfigActionStatusMap.Parser.ParseFrom(configStatusByIdProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.longToNetVizAgentConfigActionStatusMapFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setConfigActionStatus(java.util.Map)
         */
        public void setConfigActionStatus(
            ADMap<long?, com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigActionStatus> configStatusById)
        {
            // Uses the key CONFIG_STATUS, which also has no NETVIZ_ prefix, to match
            // getConfigActionStatus.
            Payload.AddEntry("CONFIG_STATUS", NetVizControllerConfigurationProtobufHelper.longToNetVizAgentConfigActionStatusMapToProto(configStatusById).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#getDeletedFlowGroupIds()
         */
        public ICollection<long?> getDeletedFlowGroupIds()
        {
            byte[] deletedFlowGroupIdsProtobufArray =  Payload.GetFirstValueByKey("NETVIZ_DELETED_FLOWGROUP_IDS");
            if (deletedFlowGroupIdsProtobufArray == null)
                return null;
            // The same Int64Collection message carries the active flow-group list, so only the key
            // NETVIZ_DELETED_FLOWGROUP_IDS keeps the two lists apart.
            Int64Collection pb = Int64Collection.Parser.ParseFrom(deletedFlowGroupIdsProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.int64CollectionFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setDeletedFlowGroupIds(java.util.Collection)
         */
        public void setDeletedFlowGroupIds(ICollection<long?> flowGroupIds)
        {
            // Must keep the key NETVIZ_DELETED_FLOWGROUP_IDS so that getDeletedFlowGroupIds does
            // not read the active-flow-group entry instead.
            Payload.AddEntry("NETVIZ_DELETED_FLOWGROUP_IDS", NetVizControllerConfigurationProtobufHelper.int64CollectionToProto(flowGroupIds).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#isMonitoringDisabled()
         */
        public bool isMonitoringDisabled()
        {
            // A flag whose entry is missing reads as false, so never sending MONITORING_DISABLED
            // looks the same as sending false.
            byte[] disabledProtobufArray =  Payload.GetFirstValueByKey("MONITORING_DISABLED");
            if (disabledProtobufArray == null)
                return false;
            // Boolean here is the protobuf message from Com.Ralbevel.Ee.Dto.Pb, not
            // System.Boolean: the file has no using System, and System.Boolean has no Parser.
            Boolean pb = Boolean.Parser.ParseFrom(disabledProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.booleanFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#isMonitoringDisabled(boolean)
         */
        public void isMonitoringDisabled(bool disabled)
        {
            // Despite its name, this overload is the setter for the flag that the parameterless
            // isMonitoringDisabled reads; both use the MONITORING_DISABLED key.
            Payload.AddEntry("MONITORING_DISABLED", NetVizControllerConfigurationProtobufHelper.booleanToProto(disabled).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setAgentId(long)
         */
        public void setAgentId(long id)
        {
            // The id is wrapped in the protobuf Long message, which, like Boolean, comes from
            // Com.Ralbevel.Ee.Dto.Pb.
            Payload.AddEntry("AGENT_ID", NetVizControllerConfigurationProtobufHelper.longToProto(id).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#getAgentId()
         */
        public long getAgentId()
        {
            byte[] idProtobufArray = Payload.GetFirstValueByKey("AGENT_ID");
            // -1 stands for a missing AGENT_ID entry; callers cannot tell it apart from a stored
            // id of -1.
            if (idProtobufArray == null)
                return -1;
            Long pb = Long.Parser.ParseFrom(idProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.longFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#isRegistrationRequest()
         */
        public bool isRegistrationRequest()
        {
            // REGISTRATION_REQUEST is a separate entry from REGISTRATION_REQUIRED, which
            // isRegistrationRequired reads; the two flags never affect each other.
            byte[] registrationRequestProtobufArray = Payload.GetFirstValueByKey("REGISTRATION_REQUEST");
            if (registrationRequestProtobufArray == null)
                return false;
            Boolean pb = Boolean.Parser.ParseFrom(registrationRequestProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.booleanFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setRegistrationRequest(boolean)
         */
        public void setRegistrationRequest(bool registrationRequest)
        {
            // Stores the flag under REGISTRATION_REQUEST, the key isRegistrationRequest reads.
            Payload.AddEntry("REGISTRATION_REQUEST", NetVizControllerConfigurationProtobufHelper.booleanToProto(registrationRequest).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#isRegistrationRequired()
         */
        public bool isRegistrationRequired()
        {
            // Reads false when the controller sent no REGISTRATION_REQUIRED entry.
            byte[] registrationRequireProtobufArray = Payload.GetFirstValueByKey("REGISTRATION_REQUIRED");
            if (registrationRequireProtobufArray == null)
                return false;
            Boolean pb = Boolean.Parser.ParseFrom(registrationRequireProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.booleanFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setRegistrationRequired(boolean)
         */
        public void setRegistrationRequired(bool registrationRequired)
        {
            // Must use REGISTRATION_REQUIRED, not REGISTRATION_REQUEST, or the flag would be read
            // back by the wrong getter.
            Payload.AddEntry("REGISTRATION_REQUIRED", NetVizControllerConfigurationProtobufHelper.booleanToProto(registrationRequired).ToByteArray());
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#isAgentInfoRequest()
         */
        public bool isAgentInfoRequest()
        {
            // The controller-side flag lives under AGENT_METADATA_UPDATE_REQUESTED_BY_CONTROLLER,
            // and an absent entry means false, as with the other flags.
            byte[] isAgentInfoProtobufArray = Payload.GetFirstValueByKey("AGENT_METADATA_UPDATE_REQUESTED_BY_CONTROLLER");
            if (isAgentInfoProtobufArray == null)
                return false;
            Boolean pb = Boolean.Parser.ParseFrom(isAgentInfoProtobufArray);

            return NetVizControllerConfigurationProtobufHelper.booleanFromProto(pb);
        }

        /*
         * (non-Javadoc)
         * @see com.ralbevel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest#setAgentInfoRequest(boolean)
         */
        public void setAgentInfoRequest(bool agentInfoRequest)
        {
            // Encodes the flag with booleanToProto under the same long key that isAgentInfoRequest
            // parses.
            Payload.AddEntry("AGENT_METADATA_UPDATE_REQUESTED_BY_CONTROLLER", NetVizControllerConfigurationProtobufHelper.booleanToProto(agentInfoRequest).ToByteArray());
        }

    }
}
