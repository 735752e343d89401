/*
 * Holds string constants for the NServiceBus interceptors: the names of the message intent and
 * originating endpoint headers, and the full type name of the learning transport.
 */
using AlviRel.Agent.Instrumentors;
using AlviRel.Common;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace AlviRel.Agent.Interceptors.NServiceBus
{
    internal static class NServiceBusV6Constants
    {
        public const string MessageIntentHeaderName       = "NServiceBus.MessageIntent";
        public const string OriginatingEndpointHeaderName = "NServiceBus.OriginatingEndpoint";
        public const string LearningTransportTypeName     = "NServiceBus.LearningTransport";
    }
}
