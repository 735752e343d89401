/*
 * Starts the agent's services in dependency order, keeps them in a shared map of running services,
 * and switches monitoring off and on at run time. setupServiceContext must run first: it builds
 * the service context and registry over that map, stores the ServiceComponent in a static field,
 * and wires handlers and property listeners that the hot paths, static getters and
 * getServiceInstance read later. startServices repeatedly scans the pending names, starting each
 * one whose required and optional dependencies are met, and startService adds each success to the
 * map. deliverServicesCallback then walks that map, and hot disable or enable finishes by
 * notifying two separate sets of observers.
 */
using System.Collections.Generic;
using AlviRel.Log;
using AlviRel.Utils.Collections;
using AlviRel.Utils.Wrappers;
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.kernel.controller.metrics;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.kernel.spi.exception;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.jmxservice;
using com.alvirel.ee.agent.appagent.services.jmxservice.appserver.websphere;
using com.alvirel.ee.agent.appagent.services.objectmonitor;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.util.calltracer;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtoconvert;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.exceptionop;
using com.alvirel.ee.util.loader;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;


namespace com.alvirel.ee.agent.appagent.kernel
{
    /// <summary>
    /// Responsible for starting the Agent services and controlling their life cycle.
    /// Services are started based on their inter-dependency. If a service depends on other services, then the other services are started first. When all services are started, the "allServicesStarted" callback is invoked on each service through the deliverServicesCallback method.
    /// Agent monitoring can be hot disabled and hot enabled at any time through hotDisableServices and hotEnableServices.
    /// </summary>
    public class LifeCycleManager : Observable, ILifeCycleManager
    {
        /// <summary>
        /// Shared by all instances; set in the static constructor only when the log4j2-disabled
        /// property reads true, ignoring case, and otherwise by the first instance constructor.
        /// </summary>
        private static ILogger logger;

        private readonly FileSystemClassLoader serviceClassLoader;
        private readonly IServiceBootStrapRepository bootStrapRepository;
        private readonly AgentKernel agentKernel;
        /// <summary>
        /// The same map object is handed to ServiceRegistry in setupServiceContext, so services put
        /// here by startService become visible through the service context's lookups.
        /// </summary>
        private readonly ADMap<string, Service> runningServicesMap;
        private AgentServiceContext agentServiceContext;
        private IMetricHandler metricHandler;
        private IEventHandler eventHandler;
        //SDK
        private MetricAndEventReporter metricAndEventReporter;
        private CallTraceService callTraceService;
        private EndUserMonitoringDelegateInternal endUserMonitoringDelegate;
        private ServiceComponent serviceComponent;
        /// <summary>
        /// Taken from the ServiceComponent at the end of setupServiceContext; the hot paths check
        /// it for null before notifying its observers.
        /// </summary>
        private HotEnableDisableNotifier hotEnableDisableNotifier;
        /// <summary>
        /// For EUM instrumentation to implicitly find and use the ServiceComponent
        /// </summary>
        private static ServiceComponent serviceInjector;
        static LifeCycleManager()
        {
            if (StringOperations.eqIgnoresCase(SystemUtils.getProperty("alvirel.agent.log4j2.disabled", "false"), "true"))
                logger = new LazyLogger("com.alvirel.LifeCycleManager");
        }

        /// <summary>
        /// Only stores its collaborators; the service context, handlers and reporter stay null
        /// until setupServiceContext is called.
        /// </summary>
        public LifeCycleManager(AgentKernel agentKernel, FileSystemClassLoader serviceClassLoader, IServiceBootStrapRepository repository)
        {
            this.agentKernel = agentKernel;
            this.bootStrapRepository = repository;
            this.serviceClassLoader = serviceClassLoader;
            this.runningServicesMap = new LinkedHashMap<string, Service>();
            if (logger == null)
                logger = new LazyLogger("com.alvirel.LifeCycleManager");
        }

        public static ServiceComponent getInjector()
        {
            return serviceInjector;
        }

        private static void setInjector(ServiceComponent serviceInjector)
        {
            LifeCycleManager.serviceInjector = serviceInjector;
        }

        public virtual void setupServiceContext(EventHandler eventHandler, MetricHandler metricHandler, MetricAndEventReporter metricAndEventReporter, AgentInstallManager installManager, ServiceComponent injector)
        {
            // The registry wraps the live running-services map, not a snapshot of it, so services
            // started later are found through it.
            ServiceRegistry serviceRegistry = new ServiceRegistry(runningServicesMap);
            agentServiceContext = new AgentServiceContext(serviceRegistry, agentKernel.getInstrumentation(), agentKernel, installManager, injector);
            serviceComponent = injector;
            setInjector(injector);
            this.eventHandler = eventHandler;
            this.metricHandler = metricHandler;
            agentServiceContext.setMetricHandler(metricHandler);
            this.metricAndEventReporter = metricAndEventReporter;
            this.endUserMonitoringDelegate = new EndUserMonitoringDelegateInternal();
            agentServiceContext.setEventHandler(eventHandler);
            var kernelProperties = KernelProperties.getKernelProperties();
            var securityConfig = SecurityConfig.getInstance();
            KernelProperties.getKernelProperties().addListener("disabled-features", securityConfig);
            // The call trace service starts with the current enable-call-trace value, defaulting
            // to false, and is then registered as a listener so later changes to that property
            // reach it.
            this.callTraceService = new CallTraceService(agentKernel.getAgentSchedulerManager().getAgentGlobalScheduler(), kernelProperties.getBooleanProperty("enable-call-trace", false));
            kernelProperties.addListener("enable-call-trace", this.callTraceService);
            //register for the property of tier based metric filtering
            LifeCycleManagerHelper.initNodePropertyListeners(serviceComponent);
            //register for ExpectedServiceConfig.ConfigId updates
            LifeCycleManagerHelper.initServiceConfigListener(serviceComponent);
            //register for Agent Tasks
            LifeCycleManagerHelper.initAgentTasks(serviceComponent);
            // Read after the helper listeners are set up; it may be null, which both hot paths
            // allow for.
            this.hotEnableDisableNotifier = serviceComponent.hotEnableDisableNotifier();
        }

        public static AgentTransientEventManager getAgentTransientEventManager()
        {
            if (serviceInjector != null)
                return serviceInjector.getAgentTransientEventManager();
            return null;
        }

        public virtual void hotDisableServices()
        {
            // The metric handler is disabled only on this path; disableServices itself leaves it
            // running, so calling disableServices alone keeps metric reporting on.
            this.metricHandler.hotDisable();
            this.disableServices(true);
        }

        /// <summary>
        /// Turns off the injector's core services first, then the helper-managed services, the
        /// event service, and lastly the services that may not be running, before notifying
        /// observers with false; disableJMX is passed only to the helper.
        /// </summary>
        public virtual void disableServices(bool disableJMX)
        {
            serviceInjector.getBCIEngineService().hotDisable();
            serviceInjector.getTransactionMonitorService().hotDisable();
            serviceInjector.getTransactionSnapshotService().hotDisable();
            serviceInjector.getThreadLocalManager().hotDisable();
            serviceInjector.getServiceEndPointAddRegistrar().onHotDisable();
            serviceInjector.getServiceEndpointDelegate().hotDisable();
            LifeCycleManagerHelper.hotDisableJavaOnlyServices(serviceInjector, disableJMX);
            eventHandler.getEventService().hotDisable();

            // Looked up by name in the running map, so this is null, and skipped, when the object
            // monitoring service was never started.
            ObjectMonitoringService objectmonitorservice = (ObjectMonitoringService)runningServicesMap.get("ObjectMonitoringService");
            if (objectmonitorservice != null)
            {
                objectmonitorservice.hotDisable();
            }


            // Finds the first running service whose type implements IDynamicServiceManager; null
            // when none was started.
            Service dynamicserviceManager = agentServiceContext.getService(typeof(IDynamicServiceManager));
            if (dynamicserviceManager != null)
            {
                dynamicserviceManager.hotDisable();
            }
            // Observers registered through the obsolete methods on this class are told first, then
            // those on the shared notifier; both receive false here.
            this.notifyEnableDisableListeners(false);
            if (this.hotEnableDisableNotifier != null)
            {
                this.hotEnableDisableNotifier.notifyEnableDisableListeners(false);
            }
        }

        public virtual void hotEnableServices()
        {
            // Brings metrics and events back first, then the snapshot, transaction and BCI
            // services in the reverse of their disable order, before the optional services and the
            // observers, which receive true.
            this.metricHandler.hotEnable();
            this.eventHandler.getEventService().hotEnable();
            serviceInjector.getTransactionSnapshotService().hotEnable();
            serviceInjector.getTransactionMonitorService().hotEnable();
            serviceInjector.getBCIEngineService().hotEnable();
            serviceInjector.getThreadLocalManager().hotEnable();
            LifeCycleManagerHelper.hotEnableJavaOnlyServices(serviceInjector);
        
            ObjectMonitoringService objectmonitorservice = (ObjectMonitoringService)runningServicesMap.get("ObjectMonitoringService");
            if (objectmonitorservice != null)
            {
                objectmonitorservice.hotEnable();
            }


            Service dynamicserviceManager = agentServiceContext.getService(typeof(IDynamicServiceManager));
            if (dynamicserviceManager != null)
            {
                dynamicserviceManager.hotEnable();
            }

            this.notifyEnableDisableListeners(true);
            if (this.hotEnableDisableNotifier != null)
            {
                this.hotEnableDisableNotifier.notifyEnableDisableListeners(true);
            }
        }

        /// <summary>
        /// Returns the live map, not a copy; changes made through it also change what
        /// ServiceRegistry and deliverServicesCallback see.
        /// </summary>
        public virtual ADMap<string, Service> getRunningServices()
        {
            return this.runningServicesMap;
        }

        /// <summary>
        /// Each pass of the outer loop scans every pending name once and starts those whose
        /// dependencies are already running. Example: with pending {A, B} where B requires A, if B
        /// is visited first it is skipped because A is not running yet; A starts, is removed after
        /// the pass, and B starts on the next pass. A service started earlier in a pass can satisfy
        /// a later one in the same pass.
        /// </summary>
        public virtual void startServices(ICollection<string> serviceSet)
        {
            // Copied into a set, so duplicate names in the input collapse to one start attempt.
            var serviceSetQueue = new ADHashSet<string>();
            serviceSetQueue.addAll(serviceSet);
            var servicesProcessingQueue = new ADHashSet<string>();
            // analyzeDependencies throws for undefined, disabled or directly circular dependencies;
            // a pass that starts nothing, such as with a longer cycle A to B to C to A, throws too.
            while (serviceSetQueue.isEmpty() == false)
            {
                foreach (string serviceName in serviceSetQueue)
                {
                    IServiceInfo serviceInfo = bootStrapRepository.getInfoForService(serviceName);
                    // A service with no implementation class name is only logged and marked
                    // processed, so it is dropped without starting; anything that requires it
                    // never becomes ready and ends in the exception below.
                    if (serviceInfo.getConfiguration().getServiceImplementationClassName() == null)
                    {
                        logger.Warn($"\nFailed to start service {serviceName}, service class name is null\n");
                        servicesProcessingQueue.add(serviceName);
                        continue;
                    }
                    var serviceDependecies = serviceInfo.getServicesDependingOn();
                    var optionalDependencies = serviceInfo.getOptionalDependecies();
                    // Services with neither required nor optional dependencies start at once,
                    // without any dependency checks.
                    if (serviceDependecies.isEmpty() && optionalDependencies.isEmpty())
                    {
                        logger.Info($"Starting service [{serviceName}]");
                        this.startService(serviceName, serviceInfo);
                        logger.Info($"Started service [{serviceName}]");
                        servicesProcessingQueue.add(serviceName);
                    }
                    else
                    {
                        // Runs on every visit, including later passes, so the repository checks
                        // are repeated while the service waits for its dependencies.
                        analyzeDependencies(serviceName, serviceInfo);
                        if (hasAllDependencies(serviceDependecies, optionalDependencies))
                        {
                            logger.Info($"Starting service [{serviceName}]");
                            this.startService(serviceName, serviceInfo);
                            logger.Info($"Started service [{serviceName}]");
                            servicesProcessingQueue.add(serviceName);
                        }
                    }
                }
                // Removal happens after the scan so the set being iterated is not changed inside
                // its own foreach.
                foreach (string serviceName in servicesProcessingQueue)
                {
                    serviceSetQueue.remove(serviceName);
                }
                // A pass that processed nothing leaves the running map unchanged, so no pending
                // service can ever become ready; without this throw the while loop would never
                // end.
                if (servicesProcessingQueue.isEmpty())
                {
                    throw new ServiceStartException("Could not start remaining services, their dependencies cannot be satisfied");
                }
                // Cleared so the next pass's emptiness check reflects only that pass.
                servicesProcessingQueue.clear();
            }
        }

        /// <summary>
        /// Any failure, including an unloadable class or an exception from configure or start, is
        /// logged and rethrown as ServiceStartException with the original message appended;
        /// startServices does not catch it, so the remaining services are not started.
        /// </summary>
        public virtual void startService(string serviceName, IServiceInfo serviceInfo)
        {
            try
            {
                var serviceClassName = serviceInfo.getConfiguration().getServiceImplementationClassName();
                System.Type serviceClass = serviceClassLoader.loadClass(serviceClassName);
                if (serviceClass != null)
                {
                    var service = getServiceInstance(serviceName, serviceClass);
                    // The context is set before configure and start, so the service can reach the
                    // registry and handlers while configuring.
                    service.setServiceContext(agentServiceContext);
                    service.configure(serviceInfo.getConfiguration());
                    // The service reaches the running map only after start returns, so one that
                    // throws is never counted as a met dependency.
                    service.start();
                    //Services are added to a LinkedHashMap. This allows us to preserve the order in which the serivces are started.
                    runningServicesMap.put(serviceName, service);
                }
                else
                {
                    // Thrown inside the try, so the catch below wraps it again and callers see the
                    // Error starting service message with this text appended.
                    throw new ServiceStartException($"Could not load class name for Service [{serviceName}] -{serviceClassName}");
                }
            }
            catch (System.Exception e)
            {
                logger.Warn(e, $"Could not start service [{serviceName}]");
                throw new ServiceStartException($"Error starting service [{serviceName}]{ExceptionOperations.getMessage(e)}");
            }
        }

        /// <summary>
        /// This method loads the service instance from the ServiceComponent for the known service names.
        /// Any other service is looked up among the Java-only services, or else instantiated reflectively from its implementation class.
        /// </summary>
        protected internal virtual Service getServiceInstance(string serviceName, System.Type serviceClass)
        {
            Service service;
            // Known names map to the ServiceComponent's instances; for these the loaded
            // serviceClass is ignored and is used only by the reflective fallback.
            if ((StringOperations.eqOrNull("TransactionMonitoringService", serviceName)))
            {
                service = this.serviceComponent.getTransactionMonitorService();
            }
            else if (StringOperations.eqOrNull("ObjectMonitoringService", serviceName))
            {
                service = this.serviceComponent.getObjectMonitoringService();
            }
            else if (StringOperations.eqOrNull("SnapshotService", serviceName))
            {
                service = this.serviceComponent.getTransactionSnapshotService();
            }
            else if (StringOperations.eqOrNull("DynamicServiceManager", serviceName))
            {
                return this.serviceComponent.getDynamicServiceManager();
            }
            else if (StringOperations.eqOrNull("BCIEngine", serviceName))
            {
                return this.serviceComponent.getBCIEngineService();
            }
            else if (StringOperations.eqOrNull("BCIFixer", serviceName))
            {
                return this.serviceComponent.getBCIFixerService();
            }
            else
            {
                // The helper's lookup is tried before reflection; only when it returns null is a
                // new instance built from serviceClass.
                service = LifeCycleManagerHelper.getJavaOnlyServiceInstance(serviceComponent, serviceName);
                if (service == null)
                {
                    logger.Info($" Service instantiated reflectively {serviceName} :class{ReflectionUtilityCommon.getName(serviceClass)}");
                    service = ReflectionUtility.newInstance<Service>(serviceClass);
                }
            }
            return service;
        }

        /// <summary>
        /// Checks only required dependencies, in this order: disabled, then absent from the enabled
        /// set, then whether the dependency requires this service back. Example: A requires B and B
        /// requires A fails on the third check; optional dependencies are never checked here.
        /// </summary>
        private void analyzeDependencies(string serviceName, IServiceInfo serviceInfo)
        {
            var serviceDependecies = serviceInfo.getServicesDependingOn();
            foreach (string dependendantServiceName in serviceDependecies)
            {
                if (bootStrapRepository.getDisabledServices().contains(dependendantServiceName))
                {
                    throw new ServiceStartException($"Service [{serviceName} depends on [{dependendantServiceName}] which is not enabled");
                }
                else if (!bootStrapRepository.getEnabledServices().contains(dependendantServiceName))
                {
                    throw new ServiceStartException($"Service [{serviceName} depends on [{dependendantServiceName}] which is not defined");
                }
                else
                {
                    IServiceInfo dependantSeriviceInfo = bootStrapRepository.getInfoForService(dependendantServiceName);
                    if (dependantSeriviceInfo.getServicesDependingOn().contains(serviceName))
                    {
                        throw new ServiceStartException($"Service [{serviceName}] and Service [{dependendantServiceName}] have a circular dependency");
                    }
                }
            }
        }

        /// <summary>
        /// Every required dependency must be running, while an optional one blocks only while it is
        /// neither running nor disabled. Example: required {A}, optional {C}, with A running: true
        /// if C is running or disabled, false if C is enabled but not yet started.
        /// </summary>
        private bool hasAllDependencies(ADHashSet<string> serviceDependencies, ADHashSet<string> optionalDependencies)
        {
            var allRunningServices = CollectionHelper.getAllKeys(runningServicesMap);
            if (allRunningServices.containsAll(serviceDependencies) == false)
            {
                return false;
            }
            if (optionalDependencies != null)
            {
                foreach (string serviceName in optionalDependencies)
                {
                    if (allRunningServices.contains(serviceName) == false)
                    {
                        if (bootStrapRepository.getDisabledServices().contains(serviceName) == false)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Calls allServicesStarted on each running service in the map's iteration order; call it
        /// after startServices so every service sees the complete set.
        /// </summary>
        public virtual void deliverServicesCallback()
        {
            foreach (Service service in runningServicesMap.values())
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"all services started event for [{service}]");
                }
                service.allServicesStarted();
            }
        }

        /// <summary>
        /// Reads the static injector rather than the running map, so it needs setupServiceContext
        /// to have run.
        /// </summary>
        public virtual IBCIEngineService getBCIEngineService()
        {
            return serviceInjector.getBCIEngineService();
        }

        public virtual ITransactionSnapshotService getSnapshotService()
        {
            return serviceInjector.getTransactionSnapshotService();
        }

        public virtual IAgentEventDataHandler getAgentEventHandler(IAgentSchedulerManager agentSchedulerManager, EventHandler eventHandler)
        {
            // Builds a new handler on every call; nothing is cached, and the same holds for the
            // MBean registration manager below.
            return new AppAgentEventHandler(agentSchedulerManager, eventHandler);
        }

        public virtual IMBeanRegistrationManager getMBeanRegistrationManager(JMXServiceConfig jmxServiceConfig, IAgentSchedulerManager agentSchedulerManager)
        {
            return new MBeanRegistrationManager(jmxServiceConfig, agentSchedulerManager);
        }

        public virtual IClassLoaderProvider getClassLoaderProvider(WebSphereMBeanServerChecker webSphereMBeanServerChecker, NoopClassLoaderProvider noopClassLoaderProvider)
        {
            if (webSphereMBeanServerChecker.isWebSphereUsingSpecialMBeanServer())
            {
                //websphere can use a per application specific mbean server. This special mbean server is used to register mbeans. Hence instrumentation must use this classloader to 
                //look up classes
                return new InstrumentationClassLoaderProvider(webSphereMBeanServerChecker.getWebSphereMBeanClass());
            }
            return noopClassLoaderProvider;
        }

        public virtual IEventHandler getEventHandler()
        {
            return eventHandler;
        }

        public virtual IMetricHandler getMetricHandler()
        {
            return metricHandler;
        }

        /// <summary>
        /// The three SDK getters return the same reporter object, which is null until
        /// setupServiceContext runs.
        /// </summary>
        public virtual com.alvirel.agent.api.MetricPublisher getSdkMetricPublisher()
        {
            return metricAndEventReporter;
        }

        public virtual com.alvirel.agent.api.EventPublisher getSdkEventPublisher()
        {
            return metricAndEventReporter;
        }

        public virtual IMetricAndEventReporter getMetricAndEventPublisher()
        {
            return metricAndEventReporter;
        }

        public virtual IEndUserMonitoringDelegate getEndUserMonitoringDelegate()
        {
            return endUserMonitoringDelegate;
        }
        
        /// <summary>
        /// Registers an observer to be notified when hot enable or hot disable event happens.
        /// </summary>
        /// <param name="newObserver">new observer instance. </param>
        [System.Obsolete] 
        public virtual void registerEnableDisableListeners(Observer newObserver)
        {
            // Observers added here are notified through this object's own Observable, separately
            // from those on the shared HotEnableDisableNotifier.
            this.addObserver(newObserver);
        }

        [System.Obsolete] 
        public virtual void deregisterEnableDisableListeners(Observer observer)
        {
            this.deleteObserver(observer);
        }

        /// <summary>
        /// Notifies all registered observers for hot enable or disable events.
        /// </summary>
        /// <param name="enabled">A true or false value. </param>
        [System.Obsolete] 
        private void notifyEnableDisableListeners(bool enabled)
        {
            this.setChanged();
            this.notifyObservers(System.Convert.ToBoolean(enabled));
        }
    }
}
