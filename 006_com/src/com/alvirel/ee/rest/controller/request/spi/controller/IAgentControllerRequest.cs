/*
 * Minimal request contract: a node id set from a string, sendRequest, and the payload as text. Its
 * members match ones in IAppAgentRequest and IAgentRequest, but it inherits from neither, so a
 * reference of this type cannot stand in for them without a cast. String and string name the same
 * type.
 */
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request.spi.controller
{
    using System;
    using com.alvirel.ee.controller.api.constants;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.federation;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;
    using com.alvirel.ee.rest.controller.request.spi;
    using com.alvirel.ee.util.csspecific.collections;

    public interface IAgentControllerRequest
    {
        void setComponentNodeId(string nodeID);
        IHttpExecutionResponse sendRequest();
        String toStringPayload();
    }
}
