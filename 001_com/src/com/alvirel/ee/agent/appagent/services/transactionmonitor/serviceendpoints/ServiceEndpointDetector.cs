/*
 * Decides whether an entry call or an async call becomes a service endpoint, registers it, and
 * later ends it. On the entry path, identifyEntryServiceEndPoint first checks the per-thread
 * limit. It then has resolveServiceEndPoint ask the resolvers in order, and the first endpoint one
 * of them returns is used. register then gets an id from the shared ServiceEndpointRegistry, wraps
 * the endpoint with the metric aggregator factory, and records the id on the current transaction
 * and its snapshot. The async path builds an ASYNC endpoint from a name and also goes through
 * register. endServiceEndpoint pops the top endpoint from the BT context stack and reports its
 * end, and hotDisable resets the registry.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
    public class ServiceEndpointDetector : IServiceEndpointDetector
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.serviceendpoints.ServiceEndpointDetector");

        private readonly ServiceEndpointRegistry serviceEndpointRegistry;
        private const int NUMBER_OF_RESOLVERS = 3;
        private const int FIRST = 0;
        private const int SECOND = 1;
        private const int THIRD = 2;
        private readonly IServiceEndpointResolver[] resolvers;

        public ServiceEndpointDetector(ServiceEndpointRegistry serviceEndpointRegistry)
        {
            this.serviceEndpointRegistry = serviceEndpointRegistry;
            // The resolvers are built once per detector. Their order matters because
            // resolveServiceEndPoint stops at the first non-null result, so
            // ServiceEndpointExcludeRuleResolver is asked before the definition and match-config
            // resolvers.
            resolvers = initializeSepResolvers();
        }

        private IServiceEndpointResolver[] initializeSepResolvers()
        {
            return new IServiceEndpointResolver[] { new ServiceEndpointExcludeRuleResolver(),
                (new ServiceEndpointDefinitionResolver()),
                (new ServiceEndpointMatchConfigResolver()) };
        }

        /// <summary>
        /// resolveServiceEndPoint reads the resolvers through this virtual method rather than the
        /// field, so a subclass can supply a different list.
        /// </summary>
        protected internal virtual IServiceEndpointResolver[] getServiceEndpointResolvers()
        {
            return resolvers;
        }

        public virtual ServiceEndPointADD register(IBTContext btContext, ICurrentTransactionContext transactionContext, ITransactionMonitor transactionMonitor, ServiceEndpoint serviceEndpoint)
        {
            // A null or excluded endpoint is never registered, so the caller gets null and no id
            // reaches the transaction.
            if (serviceEndpoint != null && !serviceEndpoint.isExcluded())
            {
                long? serviceEndpointId = serviceEndpointRegistry.registerServiceEndpoint(serviceEndpoint);
                // A null id means the registry gave no id, and the method then falls through to
                // return null.
                if (serviceEndpointId != null)
                {
                    // The id is set on the endpoint before the ServiceEndPointADD is built from
                    // it.
                    serviceEndpoint.setAddID(serviceEndpointId.Value);
                    IMetricReporterFactory aggregatorFactory = transactionMonitor.getMetricService().getAggregatorFactory();
                    ServiceEndPointADD serviceEndPointADD = new ServiceEndPointADD(serviceEndpoint, aggregatorFactory);
                    // With no transaction context, the ADD is still returned and only the
                    // transaction and snapshot bookkeeping is skipped.
                    if (transactionContext != null)
                    {
                        transactionContext.addServiceEndPointId(serviceEndpointId.Value);
                        Snapshot transactionSnapshot = transactionContext.getSnapshot();
                        if (transactionSnapshot != null)
                        {
                            // The guard avoids building the interpolated message when debug
                            // logging is off.
                            if (logger.IsDebugEnabled)
                            {
                                logger.Debug($"Adding serviceEndPointId = {serviceEndpointId} for snapshot guid = {transactionSnapshot.getSnapshotGUID()}");
                            }
                            transactionSnapshot.collectSampleForServiceEndPoint(serviceEndpointId.Value);
                        }
                    }
                    return serviceEndPointADD;
                }
            }
            return null;
        }

        protected internal virtual ServiceEndpoint resolveServiceEndPoint(ServiceEndPointConfiguration serviceEndPointConfig, IMatchPointPayload matchPointPayload, IMatchPointRuleMatcher ruleMatcher, IEntryPointDelegate entryPointDelegate, ITransactionAcceptor transactionAcceptor, ITransactionMonitor transactionMonitor, int transformationId)
        {
            if (serviceEndPointConfig == null)
            {
                return null;
            }

            ServiceEndpoint serviceEndpoint = null;
            // Null entries in the list are skipped. If every resolver returns null, the method
            // returns null.
            foreach (IServiceEndpointResolver serviceEndpointResolver in getServiceEndpointResolvers())
            {
                if (serviceEndpointResolver != null)
                {
                    serviceEndpoint = serviceEndpointResolver.resolveServiceEndpoint(serviceEndPointConfig, matchPointPayload, ruleMatcher, entryPointDelegate, transactionAcceptor, transactionMonitor, transformationId);
                    if (serviceEndpoint != null)
                    {
                        logger.Debug($"Discovered {serviceEndpoint} for config = {serviceEndPointConfig}");
                        break;
                    }
                }
            }
            return serviceEndpoint;
        }

        public virtual ServiceEndPointADD identifyEntryServiceEndPoint(IBTContext btContext, ICurrentTransactionContext transactionContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId, ITransactionMonitor transactionMonitor, IEntryPointDelegate entryPointDelegate, ITransactionAcceptor transactionAcceptor, IMatchPointRuleMatcher matchPointRuleMatcher, IMatchPointPayload matchPointPayload)
        {
            // The per-thread limit is checked before any resolving, so once it is reached nothing
            // is resolved or registered.
            if (serviceEndpointRegistry.isMaxServiceEndpointPerThreadReached(btContext))
            {
                return null;
            }

            ServiceEndPointConfiguration serviceEndPointConfig = entryPointDelegate.getServiceEndPointConfig();
            // Resolution needs all three conditions: a configuration, that configuration enabled,
            // and a payload to match against.
            if (serviceEndPointConfig != null && serviceEndPointConfig.isEnabled() && matchPointPayload != null)
            {
                ServiceEndpoint serviceEndpoint = resolveServiceEndPoint(entryPointDelegate.getServiceEndPointConfig(), matchPointPayload, matchPointRuleMatcher, entryPointDelegate, transactionAcceptor, transactionMonitor, transformationId);
                return this.register(btContext, transactionContext, transactionMonitor, serviceEndpoint);
            }

            return null;
        }

        public virtual ServiceEndPointADD identifyAsyncServiceEndpoint(object invokedObject, string className, string methodName, object[] paramValues, int transformationId, TransactionIdentificationContext transactionIdentificationContext, ITransactionDelegate txDelegate, ITransactionMonitor txMonitor)
        {
            // When async endpoints are disabled in the registry, no name is looked up and null is
            // returned.
            if (!serviceEndpointRegistry.isAsyncServiceEndpointEnabled())
            {
                return null;
            }
            // The name registered on the identification context is preferred. Only when it is null
            // is a default name derived from the invoked object.
            string name = transactionIdentificationContext.getAddRegisteredName();
            if (name == null)
            {
                name = CustomActivityUtil.getDefaultName(invokedObject);
            }
            // A null or empty name produces no endpoint.
            if (StringOperations.isNotEmpty(name))
            {
                ServiceEndpoint serviceEndpoint = new ServiceEndpoint(name, ServiceEndpointType.ASYNC);
                // The transaction context is looked up through the delegate's transaction id
                // manager for this identification context, and register accepts it even if it is
                // null.
                ICurrentTransactionContext transactionContext = txDelegate.getTransactionIdManager().getTransactionContext(transactionIdentificationContext);
                return register(txMonitor.getBTContext(), transactionContext, txMonitor, serviceEndpoint);
            }

            return null;
        }

        public virtual void endServiceEndpoint(bool errorOccurred)
        {
            // Any exception while ending is logged and swallowed, so the caller never sees it.
            try
            {
                // The BT context comes from the global transaction monitor and is not passed in.
                IBTContext btContext = TransactionMonitoringService.getTransactionMonitor().getBTContext();
                // The size check keeps popServiceEndPoint from running on an empty stack, so an
                // end with no matching start does nothing.
                if (btContext.getServiceEndPointStackSize() > 0)
                {
                    ServiceEndPointADD adds = btContext.popServiceEndPoint();
                    if (adds != null)
                    {
                        adds.reportServiceEndPointEnd(errorOccurred);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error ending service end point -- ");
            }
        }

        public virtual void hotDisable()
        {
            // Resets the registry state the detector relies on for ids and limits.
            serviceEndpointRegistry.reset();
        }

        public virtual bool isAsyncServiceEndpointEnabled()
        {
            return serviceEndpointRegistry.isAsyncServiceEndpointEnabled();
        }

        public virtual bool isMaxServiceEndpointPerThreadReached(IBTContext btContext)
        {
            return serviceEndpointRegistry.isMaxServiceEndpointPerThreadReached(btContext);
        }

        public virtual bool isServiceEndpointPerTypeLimitReached(ServiceEndpoint sep)
        {
            return serviceEndpointRegistry.isServiceEndpointPerTypeLimitReached(sep);
        }
    }

}
