/*
 * Identifies the Azure Service Bus destination of an AMQP send by wrapping the intercepted object
 * in an IAmqpSender reflector and reading its service endpoint and entity path. The backend is
 * reported with the CUSTOM exit type and the subtype Azure Service Bus, and it is identified by
 * address, host and path.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.BackendDetectors
{
    internal sealed class AmqpSenderBackendDetector : IBackendDetector
    {
        private static readonly ReflectorActivator<object, IAmqpSender> AmqpSenderActivator = new ReflectorActivator<object, IAmqpSender>(ReflectorType.Default);

        public string TypeName
        {
            get { return EnumUtils.ToEnumString(TransactionExitPointType.CUSTOM); }
        }

        public string SubTypeName
        {
            get { return "Azure Service Bus"; }
        }

        public IBackendInfo Detect(IMethodContext methodContext)
        {
            // methodContext.This is the sender instance; each detection builds a new reflector
            // wrapper and a new BackendInfo.
            return new BackendInfo(AmqpSenderActivator.New(methodContext.This).Wrapper);
        }

        private sealed class BackendInfo : IBackendInfo
        {
            readonly string _address;
            readonly string _host;
            readonly string _path;

            public BackendInfo(IAmqpSender amqpSender)
            {
                _address = amqpSender.ServiceEndpoint.ToString();
                _host = amqpSender.ServiceEndpoint.Host;
                _path = amqpSender.EntityPath;
                // The display name is the endpoint URI with its path replaced by the entity path,
                // while _address keeps the endpoint's own string form.
                DisplayName = new UriBuilder(amqpSender.ServiceEndpoint) { Path = amqpSender.EntityPath }.ToString();
            }

            public string DisplayName { get; }

            /// <summary>
            /// Overwrites any values the caller's dictionary already holds for these three keys.
            /// </summary>
            public void AddIdentifyingProperties(IDictionary<BackendIdentifyingProperty, string> properties)
            {
                properties[BackendIdentifyingProperty.Address] = _address;
                properties[BackendIdentifyingProperty.Host] = _host;
                properties[BackendIdentifyingProperty.Path] = _path;
            }
        }
    }
}
