/*
 * Keeps an agent's configuration properties in step with two sources, the local agent config XML
 * (re-read when the watched file changes) and name/value sets returned by the controller, and
 * calls registered listeners when values appear, change or disappear. The agent-overwrite kernel
 * property decides which source may change service properties: when true only the XML does, and
 * when false only the controller does. Values are tracked per service, per annotation-driven node
 * property and in a cache of values nobody has claimed yet. Listeners registered after their value
 * arrived are queued and served from that cache on a later empty controller response. File and
 * controller updates run under one shared lock.
 */
using AlviRel;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.kernel.spi.exception;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{


    /// <summary>
    /// Acts both as the file watcher for the config XML, through doOnChange, and as a
    /// service-config listener that builds the controller request and takes its response.
    /// </summary>
    public class AgentConfigWatchdog : FileWatchdog, IServiceConfigListener
    {
        private static ILogger logger = new LazyLogger("com.alvirel.CONFIG.AgentConfigWatchdog");

        /// <summary>
        /// Kernel property name read after every XML load; its value sets agentOverwrite.
        /// </summary>
        private const string AGENT_OVERWRITE = "agent-overwrite";
        /// <summary>
        /// Prefix for the log line written when one property name has both a service listener and a
        /// node-property (annotation) listener.
        /// </summary>
        protected internal const string DUPLICATE_LISTENER_REGISTRATION_WARNING = "Duplicate node property registration";
        protected internal const string LEADING_TRAILING_SPACE_IN_PROPERTY_WARNING = "Leading / trailing space(s) found in property name:";
        /// <summary>
        /// Maps property names to the service that listens for them; addListener fills it and
        /// controller refreshes use it to route each incoming property to a service.
        /// </summary>
        private readonly ConfigPropertyMap configPropertyMap;
        /// <summary>
        /// Delivers values to annotation-registered node-property listeners; propagate returns true
        /// when the name belongs to such a listener, and that result decides whether a property is
        /// handled as an annotation property or a service property.
        /// </summary>
        private readonly AnnotationPropertyListenerManager annotationPropertyManager;
        private readonly SensitiveDataScrubber dataScrubber;
        /// <summary>
        /// True lets the local XML drive service properties and makes controller refreshes be
        /// ignored; false does the reverse. Set only from kernel properties in
        /// loadPropertiesFromXML.
        /// </summary>
        private bool agentOverwrite = false;
        /// <summary>
        /// Set as the last field step of the constructor; loadPropertiesFromXML returns at once
        /// while it is still false.
        /// </summary>
        private bool constructorInitialized = false;

        /// <summary>
        /// Last timestamp received from the controller, sent back in the next partial request; 0
        /// makes the next partial request start from scratch and -1 is sent instead for a full
        /// update.
        /// </summary>
        private long appAgentConfigTimeStamp = 0;
        /// <summary>
        /// Read-only snapshot of the last controller property map, volatile so getNodeProperty can
        /// read it without taking propertyUpdateLock; null until the first controller response with
        /// properties.
        /// </summary>
        private volatile ADMap<string, string> latestNodePropertiesFromController;
        /// <summary>
        /// Service name -&gt; property name -&gt; listeners for that property. Only properties
        /// present here are stored, notified or removed by the service-property paths.
        /// </summary>
        private readonly ADConcurrentHashMap<string, ADMap<string, ADHashSet<IServicePropertyListener>>> servicePropertyListeners = new ADConcurrentHashMap<string, ADMap<string, ADHashSet<IServicePropertyListener>>>();
        /// <summary>
        /// At most one XML &lt;configuration&gt; listener per service name, told about changes in
        /// refreshServicePropertiesFromXML.
        /// </summary>
        private readonly ADConcurrentHashMap<string, IAgentXMLServiceConfigListener> serviceConfigListeners = new ADConcurrentHashMap<string, IAgentXMLServiceConfigListener>();
        /// <summary>
        /// Service name -&gt; property values last applied for that service; compared against new
        /// values to decide between add, change and removal callbacks.
        /// </summary>
        private readonly ADConcurrentHashMap<string, ADMap<string, AgentConfigPropertyValue>> serviceProperties = new ADConcurrentHashMap<string, ADMap<string, AgentConfigPropertyValue>>();
        /// <summary>
        /// Values last delivered to annotation node-property listeners, with their origin, so a
        /// later refresh from the same origin can reset ones that disappeared.
        /// </summary>
        private readonly ADConcurrentHashMap<string, AgentConfigPropertyValue> annotationProperties = new ADConcurrentHashMap<string, AgentConfigPropertyValue>();
        /// <summary>
        /// Cache of the latest values not held as annotation properties; pending listener updates
        /// read from it and remove what they consume.
        /// </summary>
        private readonly ADConcurrentHashMap<string, AgentConfigPropertyValue> latestNodeProperties = new ADConcurrentHashMap<string, AgentConfigPropertyValue>();
        /// <summary>
        /// Serializes doOnChange and serviceConfigChanged so XML and controller updates never
        /// interleave over the shared maps.
        /// </summary>
        private readonly object propertyUpdateLock = new object();
        /// <summary>
        /// Property name -&gt; pending update for a listener registered after the last refresh. An
        /// entry is dropped when a refresh delivers that property, and all remaining entries run
        /// when the controller sends no node properties.
        /// </summary>
        private readonly ADConcurrentHashMap<string, UpdateProperty> newListeners = new ADConcurrentHashMap<string, UpdateProperty>();

        /// <summary>
        /// Reads the config once at construction so service properties and the cache are filled
        /// before any listener registers; no listener is called at this stage.
        /// </summary>
        public AgentConfigWatchdog(string filename, ConfigPropertyMap configPropertyMap, SensitiveDataScrubber dataScrubber)
            : base(filename)
        {
            base.setName("AD Thread-Config Poller");
            this.annotationPropertyManager = new AnnotationPropertyListenerManager();
            this.configPropertyMap = configPropertyMap;
            this.dataScrubber = dataScrubber;
            // Must be set before initServiceProperties, whose first step is the flag-guarded
            // loadPropertiesFromXML.
            constructorInitialized = true;
            initServiceProperties();
        }

        /// <summary>
        /// On .NET the XML comes from an in-memory string rather than the file named at
        /// construction; either way the same parsing path follows.
        /// </summary>
        private Document? getConfigDocument()
        {
            if (AgentProperties.getInstance().isDotNet())
            {
                return XMLParseUtility.getXmlDocumentFromString(AgentDotNetConfigXML.getAppAgentConfigXML());
            }
            return XMLParseUtility.getXmlDocumentFromFile(new AlviRel.Utils.Wrappers.File(this.getFilename()));
        }
    

    /// <summary>
    /// Runs on a file change. The document is parsed outside the lock, then kernel properties,
    /// per-service &lt;configuration&gt; elements and (only with agent-overwrite on) service
    /// properties are applied in that order; any exception is logged and leaves later steps undone.
    /// </summary>
    protected internal virtual void doOnChange()
        {
            try
            {
                Document? xmlDoc = getConfigDocument();
                // Kernel properties are loaded first because updateServicePropertiesFromXML reads
                // agentOverwrite, which this load can change.
                lock (propertyUpdateLock)
                {
                    loadPropertiesFromXML(xmlDoc);
                    refreshServicePropertiesFromXML(xmlDoc);
                    updateServicePropertiesFromXML(xmlDoc);
                }
            }
            catch (Exception e)
            {
                logger.Warn(e, "Error in initializing from app-agent-config.xml");
            }
        }

        /// <summary>
        /// Loads the root &lt;configuration-properties&gt; into kernel properties, refreshes
        /// agentOverwrite and hands the whole root element to the data scrubber to reset its
        /// filters.
        /// </summary>
        protected internal virtual void loadPropertiesFromXML(Document xmlDoc)
        {
            // The flag is only set at the end of this class's constructor, so a call arriving
            // before that point, such as from base construction, does nothing.
            if (!constructorInitialized)
            {
                return;
            }
            if (logger.IsDebugEnabled)
                logger.Debug($"app-agent-config.xml changed at [{ClockUtilsHelper.getDateFromLong(ClockUtils.getCurrentTime())}]");

            Element rootElem = xmlDoc.getDocumentElement();

            if (logger.IsTraceEnabled)
                logger.Trace($"Agent Config Doc Read{XMLWriter.safeGetStringRepresentationForElement(rootElem)}");

            Element? configPropertiesElem = XMLParseUtility.getFirstDirectChildUnderWithName(rootElem, "configuration-properties");
            if (configPropertiesElem != null)
            {
                ADMap<string, string> props = XMLParseUtility.getPropertiesForElementAsMap(configPropertiesElem, "property");

                // The flag is read back from kernel properties right after the load, so a file
                // without agent-overwrite sets it to false; a file without
                // <configuration-properties> leaves it as it was.
                KernelProperties.getKernelProperties().load(props);
                agentOverwrite = KernelProperties.getKernelProperties()
                        .getBooleanProperty(AGENT_OVERWRITE, false);
                logger.Info($"Agent overwrite set to {agentOverwrite}");
            }


            // Scrubber filters are re-parsed from the root on every load, independently of whether
            // configuration properties were present.
            if (dataScrubber != null)
            {
                dataScrubber.parseAndSetFiltersFromXml(rootElem);
            }
            else
            {
                logger.Warn("Sensitive data scrubber was null!");
            }
        }

        /// <summary>
        /// Merges per key into existingProperties in place: for existing {a:1} and new {a:2, b:3},
        /// a is passed to update() on its existing value object and b is inserted as the new
        /// object.
        /// </summary>
        private void mergeExistingAndNewProperties(ADMap<string, AgentConfigPropertyValue> existingProperties, ADMap<string, AgentConfigPropertyValue> newProperties)
        {
            foreach (string propertyKey in newProperties.Keys)
            {
                AgentConfigPropertyValue newConfigProperty = newProperties.get(propertyKey);
                if (!existingProperties.containsKey(propertyKey))
                {
                    existingProperties.put(propertyKey, newConfigProperty);
                }
                else
                {
                    existingProperties.get(propertyKey).update(newConfigProperty);
                }
            }
        }

        /// <summary>
        /// Collects service properties from two places: &lt;configuration-properties&gt; inside
        /// each enabled &lt;agent-service&gt;, then top-level
        /// &lt;service-configuration-properties&gt; elements naming a service in their
        /// agent-service attribute. All values carry origin APP_AGENT_CONFIG.
        /// </summary>
        private ADMap<string, ADMap<string, AgentConfigPropertyValue>> readServicePropertiesFromXML(Document xmlDoc)
        {
            ADMap<string, ADMap<string, AgentConfigPropertyValue>> propMap = new ADHashMap<string, ADMap<string, AgentConfigPropertyValue>>();

            IEnumerable<Element> enabledServices = XMLParseUtility.getListOfDirectSiblingsUnderWithName(
                  XMLParseUtility.getFirstDirectChildUnderWithName(xmlDoc.getDocumentElement(), "agent-services"), "agent-service");
            foreach (Element serviceNode in enabledServices)
            {
                string serviceName = XMLParseUtility.getAttributeMapForElement(serviceNode).get("name");
                // A missing or unparsable enabled attribute counts as false, so such services
                // contribute nothing here.
                if (StringOperations.safeParseBoolean(XMLParseUtility.getAttributeMapForElement(serviceNode).get("enabled"), false))
                {
                    Element? configPropertiesElem = XMLParseUtility.getFirstDirectChildUnderWithName(serviceNode, "configuration-properties");
                    if (configPropertiesElem != null)
                    {
                        ADMap<string, AgentConfigPropertyValue> props = AgentConfigXMLParseUtility.getPropertiesForElementAsMap(configPropertiesElem, "property", AgentConfigOrigin.APP_AGENT_CONFIG);

                        // Services with no properties get no entry, so later code sees null for
                        // them rather than an empty map.
                        if (!props.isEmpty())
                        {
                            propMap.put(serviceName, props);
                        }
                    }
                }
            }

            // These sections are not checked against the enabled flag; they apply to any service
            // name given in the attribute.
            IEnumerable<Element> serviceConfigs = XMLParseUtility.getListOfDirectSiblingsUnderWithName(xmlDoc.getDocumentElement(), "service-configuration-properties");
            foreach (Element serviceConfig in serviceConfigs)
            {
                string serviceName = XMLParseUtility.getAttributeMapForElement(serviceConfig).get("agent-service");
                ADMap<string, AgentConfigPropertyValue> propertiesMap = AgentConfigXMLParseUtility.getPropertiesForElementAsMap(serviceConfig, "property", AgentConfigOrigin.APP_AGENT_CONFIG);
                // Sections with a blank service name or no properties are skipped; for a service
                // already read from <agent-services>, same-named keys are merged so the later
                // section's values update the earlier ones.
                if (!StringOperations.isEmptyAfterTrim(serviceName) && !propertiesMap.isEmpty())
                {
                    //load the properties from these service configuration sections
                    ADMap<string, AgentConfigPropertyValue> tempProps = propMap.get(serviceName);
                    if (tempProps == null)
                    {
                        propMap.put(serviceName, propertiesMap);
                    }
                    else
                    {
                        //properties for this service has been read once, probably from within the <agent-service> sections
                        //we need to merge these properties with existing properties
                        mergeExistingAndNewProperties(tempProps, propertiesMap);
                    }
                }
            }


            return propMap;
        }

        /// <summary>
        /// Initial load: kernel properties, then every service property read from the XML is taken
        /// as applied, whatever agentOverwrite says. Failures are logged and leave the maps partly
        /// or wholly empty.
        /// </summary>
        private void initServiceProperties()
        {
            try
            {
                Document xmlDoc = getConfigDocument();

                loadPropertiesFromXML(xmlDoc);
                

                //Central location where all services are looked up for their properties.
                ADMap<string, ADMap<string, AgentConfigPropertyValue>> servicePropertiesRead = this.readServicePropertiesFromXML(xmlDoc);
                if (logger.IsDebugEnabled)
                {
                    foreach (string serviceName in servicePropertiesRead.Keys)
                    {
                        logger.Debug($"added service properties [{servicePropertiesRead.get(serviceName)}]");
                    }
                }

                foreach (string serviceName in servicePropertiesRead.Keys)
                {
                    ADMap<string, AgentConfigPropertyValue> properties = servicePropertiesRead.get(serviceName);
                    // The map read from the XML becomes the service's bucket directly; later
                    // notifications add to and remove from this same map.
                    serviceProperties.put(serviceName,properties);
                    // Every service property is also put in the cache, so a listener registered
                    // later can be served from it by a pending update.
                    latestNodeProperties.putAll(properties);
                }

                if (logger.IsInfoEnabled)
                {
                    ADIterator<string> iterator = serviceProperties.keySetIterator();
                    while (iterator.hasNext())
                    {
                        string serviceName = iterator.next();
                        logger.Info($"Service properties for {serviceName} = [" + serviceProperties.get(serviceName) + "]");
                    }
                }
            }
            catch (Exception e)
            {
                logger.Warn(e, "Error in initializing from app-agent-config.xml");
            }
        }

        /// <summary>
        /// Re-applies service properties from the XML; with agent-overwrite off it only resets the
        /// timestamp, so the next partial request asks the controller for properties from scratch
        /// instead of from the last controller timestamp.
        /// </summary>
        protected internal virtual void updateServicePropertiesFromXML(Document xmlDoc)
        {
            //re-read the file.
            // need to listen to the file to gather any changes made on the fly. If changes are made, we should call
            //service property change listeners.

            if (!agentOverwrite)
            {
                logger.Info("Agent overwrite set to false, ignoring local updates");
                // forcefully resent timestamp, because properties from local configuration file need to be registered as listeners.
                appAgentConfigTimeStamp = 0;
                return;
            }
            logger.Info("Checking on service properties as app-agent-config.xml timestamp changed");

            logger.Info("************ Started applying service properties from local config xml ***************");

            // Property names are collected across all services into one map, so the same name
            // under two services keeps only the value seen last.
            ADMap<string, ADMap<string, AgentConfigPropertyValue>> servicePropertiesRead = this.readServicePropertiesFromXML(xmlDoc);
            ADMap<string, AgentConfigPropertyValue> modifiedAnnotationProperties = new ADHashMap<string, AgentConfigPropertyValue>();
            ADConcurrentHashMap<string, AgentConfigPropertyValue> allReadableProperties = new ADConcurrentHashMap<string, AgentConfigPropertyValue>();

            foreach (string serviceName in servicePropertiesRead.Keys)
            {
                ADMap<string, AgentConfigPropertyValue> properties = servicePropertiesRead.get(serviceName);
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"service properties for service [{servicePropertiesRead.get(serviceName)}] for service [{serviceName}]");
                }
                ADHashSet<string> annotationPropertyNames = new ADHashSet<string>();
                foreach (string propertyName in properties.Keys)
                {
                    AgentConfigPropertyValue configProperty = properties.get(propertyName);
                    string value = configProperty.getValue();
                    allReadableProperties.put(propertyName, configProperty);
                    // Names claimed by an annotation listener are delivered there and their
                    // pending updates dropped; they are then taken out of the service map so
                    // service listeners are not called for them too.
                    if (annotationPropertyManager.propagate(propertyName, value))
                    {
                        annotationPropertyNames.add(propertyName);
                        modifiedAnnotationProperties.put(propertyName, configProperty);
                        this.newListeners.remove(propertyName);
                    }
                }
                foreach (string propertyName in annotationPropertyNames)
                {
                    properties.remove(propertyName);
                }
                // Removals run before notifications so listeners of properties missing from this
                // service's section are told about the removal first; removal only touches values
                // of APP_AGENT_CONFIG origin.
                this.removePropertiesAfterRefresh(serviceName, properties, AgentConfigOrigin.APP_AGENT_CONFIG);
                this.notifyListeners(serviceName, properties);
            }

            // Annotation values from the XML that were present before but are absent now are reset
            // with an empty string here.
            this.updateAnnotationPropertiesCacheAfterRefresh(modifiedAnnotationProperties, AgentConfigOrigin.APP_AGENT_CONFIG);
            //Also the refresh would have resulted in previously assigned service properties being left out,
            //Goes through all the previously assigned listeners and gives empty string for those listeners.
            foreach (string serviceName in serviceProperties.getAllKeys())
            {
                // Services absent from the XML get an empty map, so all their mutable XML-origin
                // properties with listeners are removed.
                ADMap<string, AgentConfigPropertyValue> tmp = servicePropertiesRead.get(serviceName);
                if (tmp == null)
                {
                    tmp = new ADHashMap<string, AgentConfigPropertyValue>();
                }
                this.removePropertiesAfterRefresh(serviceName, tmp, AgentConfigOrigin.APP_AGENT_CONFIG);
            }
            logger.Info("------------ Finished applying service properties from local config xml ---------------");
            logger.Info("****************************** start update local cache ******************************-");
            // Cache update runs last so it sees annotationProperties as just updated and skips
            // those names.
            updatePropertiesCacheAfterRefresh(allReadableProperties, AgentConfigOrigin.APP_AGENT_CONFIG);
            logger.Info("----------------------------- finish update local cache -------------------------------");
        }

        /// <summary>
        /// Returns the live bucket when one exists, so callers see later changes to it; otherwise a
        /// new empty map not stored anywhere.
        /// </summary>
        protected internal virtual ADMap<string, AgentConfigPropertyValue> getAgentConfigPropertiesForServiceName(string serviceName)
        {
            ADMap<string, AgentConfigPropertyValue> ret = serviceProperties.get(serviceName);
            if (ret == null)
            {
                ret = new ADHashMap<string, AgentConfigPropertyValue>();
            }
            return ret;
        }

        /// <summary>
        /// Converts the bucket to plain strings; a null result from the conversion is replaced by
        /// an empty map.
        /// </summary>
        protected internal virtual ADMap<string, string> getPropertiesForServiceName(string serviceName)
        {
            ADMap<string, string> ret = AgentConfigXMLParseUtility.getPropertyMapFromAgentConfigPropertyMap(serviceProperties.get(serviceName));
            if (ret == null)
            {
                ret = new ADHashMap<string, string>();
            }
            return ret;
        }

        /// <summary>
        /// Registers the &lt;configuration&gt; listener for a service; it is only called from
        /// refreshServicePropertiesFromXML for enabled services that have a &lt;configuration&gt;
        /// element.
        /// </summary>
        public virtual void addListener(string serviceName, IAgentXMLServiceConfigListener listener)
        {
            this.serviceConfigListeners.put(serviceName, listener);
        }

        /// <summary>
        /// Registers a listener for one property of one service and queues a pending update, so a
        /// value that already reached the cache can be delivered on a later empty controller
        /// response.
        /// </summary>
        public virtual void addListener(string serviceName, string propertyName, IServicePropertyListener listener)
        {
            // Recording the service for this property is what lets controller refreshes route the
            // property to this service; properties without a recorded service only reach the
            // cache.
            configPropertyMap.setServiceNameForProperty(serviceName, propertyName);
            ADMap<string, ADHashSet<IServicePropertyListener>> mapServiceProperties = servicePropertyListeners.get(serviceName);

            if (mapServiceProperties == null)
            {
                mapServiceProperties = new ADHashMap<string, ADHashSet<IServicePropertyListener>>();
                if (logger.IsTraceEnabled)
                    logger.Trace($"added listener for property name [{propertyName}] for service [{serviceName}] Listener [{listener}]");

                ADHashSet<IServicePropertyListener> serviceListeners = new ADHashSet<IServicePropertyListener>();
                serviceListeners.add(listener);
                mapServiceProperties.put(propertyName, serviceListeners);
                this.servicePropertyListeners.put(serviceName, mapServiceProperties);
            }
            else
            {
                if (logger.IsTraceEnabled)
                    logger.Trace($"added listener for property name [{propertyName}] for service [{serviceName}] Listener [{listener}]");

                ADHashSet<IServicePropertyListener> serviceListeners = mapServiceProperties.get(propertyName);
                if (serviceListeners == null)
                {
                    serviceListeners = new ADHashSet<IServicePropertyListener>();
                    mapServiceProperties.put(propertyName, serviceListeners);
                }
                serviceListeners.add(listener);
            }
            // The pending update is keyed by property name alone, so it is dropped as soon as any
            // refresh delivers that name.
            this.newListeners.put(propertyName, new UpdateOnAddServiceListener(this, propertyName, serviceName));

            // A name registered both here and as a node property is logged only; controller
            // refreshes then deliver it to the annotation listener and skip the service one.
            if (annotationPropertyManager.containsProperty(propertyName))
            {
                logger.Info($"{DUPLICATE_LISTENER_REGISTRATION_WARNING}: [{propertyName}] already registered in node property but still want to registered in service [{serviceName}]");
            }
        }

        /// <summary>
        /// Passes each enabled service's &lt;configuration&gt; element to its config listener on
        /// every file change, whatever agentOverwrite says.
        /// </summary>
        protected internal virtual void refreshServicePropertiesFromXML(Document xmlDoc)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("Reading <config> changes for all services. agent-overwrite is ignored.");
            }
            IEnumerable<Element> enabledServices = XMLParseUtility.getListOfDirectSiblingsUnderWithName(
                    XMLParseUtility.getFirstDirectChildUnderWithName(xmlDoc.getDocumentElement(), "agent-services"), "agent-service");
            foreach (Element serviceNode in enabledServices)
            {
                string serviceName = XMLParseUtility.getAttributeMapForElement(serviceNode).get("name");
                if (StringOperations.safeParseBoolean(XMLParseUtility.getAttributeMapForElement(serviceNode).get("enabled"), false))
                {
                    // Only the first direct <configuration> child is used; services without one
                    // are not notified.
                    Element? configEl = XMLParseUtility.getFirstDirectChildUnderWithName(serviceNode, "configuration");
                    if (configEl != null)
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.Debug($"Notifying change in config for service:{serviceName}");
                        }
                        this.notifyConfigChange(serviceName, configEl);
                    }
                }
            }
        }

        /// <summary>
        /// Registers an object's annotated node-property methods and queues a pending update for
        /// each new property name the manager reports.
        /// </summary>
        public virtual void registerNodePropertyListener(object listener)
        {
            IEnumerable<string> addedAnnotations = annotationPropertyManager.registerNodePropertyListener(listener);
            foreach (string addedAnnotation in addedAnnotations)
            {
                newListeners.put(addedAnnotation, new UpdateOnAddAnnotationMethodListener(this, addedAnnotation));
                // Only logs when a service listener already exists for the same name; both
                // registrations are kept.
                foreach (ADMap<string, ADHashSet<IServicePropertyListener>> map in servicePropertyListeners.getAllValues())
                {
                    if (map.containsKey(addedAnnotation))
                    {
                        logger.Info($"{DUPLICATE_LISTENER_REGISTRATION_WARNING}: [{addedAnnotation}] already registered in service but still want to register in node property");
                    }
                }
            }
        }

        /// <summary>
        /// Returns null before the first controller response with properties or when the key is
        /// absent.
        /// </summary>
        public virtual string? getNodeProperty(string key)
        {
            if (latestNodePropertiesFromController == null)
            {
                return null;
            }
            return latestNodePropertiesFromController.get(key);
        }

        /// <summary>
        /// With no config listener for the service, the element is dropped after an optional debug
        /// log.
        /// </summary>
        private void notifyConfigChange(string serviceName, Element configNode)
        {
            IAgentXMLServiceConfigListener? listener = serviceConfigListeners.get(serviceName);
            if (listener != null)
            {
                listener.serviceConfigChanged(new ServiceConfigDataForNotify(configNode));
            }
            else
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"no configChange listener for:{serviceName}");
                }
            }
        }

        /// <summary>
        /// Wraps a &lt;configuration&gt; element so a config listener receives it typed as XML; the
        /// element itself is returned as-is from getConfigElement.
        /// </summary>
        private class ServiceConfigDataForNotify : IServiceConfigData
        {
            private readonly Element configNode;

            internal ServiceConfigDataForNotify(Element configNode)
            {
                this.configNode = configNode;
            }

            public virtual ServiceConfigDataTypes? getConfigType()
            {
                return ServiceConfigDataTypes.XML;
            }

            public virtual object getConfigElement()
            {
                return configNode;
            }
        }
        /// <summary>
        /// Applies a controller property set when agent-overwrite is off. Each property goes to an
        /// annotation listener, to kernel properties, to its service bucket, or only to the cache;
        /// immutable service values are kept and written back into agentProps before the snapshot
        /// is taken.
        /// </summary>
        protected internal virtual void refreshServicePropertiesFromController(ADMap<string, string> agentProps)
        {
            logger.Info("Received properties from controller, going to refresh.");
            // With agent-overwrite on the whole set is dropped, including the snapshot and cache
            // updates below.
            if (agentOverwrite)
            {
                logger.Info("Agent overwrite set to 'true'. Ignoring controller updates ");
                return;
            }
            BoundsEnforcer.updateNodeProperties(agentProps);
            bool isDebugEnabled = logger.IsDebugEnabled;
            // it's important use ADHash implementation as we ned fast update method which returns update value
            ADMap<string, ADMap<string, AgentConfigPropertyValue>> controllerServiceProperties = new ADHashMap<string, ADMap<string, AgentConfigPropertyValue>>();
            ADMap<string, string> koConfigProps = new ADHashMap<string, string>();
            ADMap<string, AgentConfigPropertyValue> immutableOverwrittenProps = new ADHashMap<string, AgentConfigPropertyValue>();
            ADMap<string, AgentConfigPropertyValue> modifiedAnnotationProperties = new ADHashMap<string, AgentConfigPropertyValue>();

            // Every received property goes to the cache candidates, whichever path it takes
            // afterwards.
            var allReadableProperties = new ADConcurrentHashMap<string, AgentConfigPropertyValue>();
            foreach (string name in agentProps.Keys)
            {
                string serviceNameFromProperty = this.configPropertyMap.getServiceNameForProperty(name);
                string value = agentProps.get(name);
                allReadableProperties.put(name, new AgentConfigPropertyValue(value, AgentConfigOrigin.CONTROLLER));

                // Annotation listeners take precedence: the value is delivered here and the loop
                // moves on, so any service listener for the same name gets nothing.
                if (annotationPropertyManager.propagate(name, agentProps.get(name)))
                {
                    if (!StringOperations.isEmpty(serviceNameFromProperty))
                    {
                        logger.Warn($"{serviceNameFromProperty} specific listener will be ignored for {name}");
                        // annotation based registration has higher priority than XML registration, this way we mimic this requirement.
                    }
                    modifiedAnnotationProperties.put(name, new AgentConfigPropertyValue(value, AgentConfigOrigin.CONTROLLER));
                    this.newListeners.remove(name);
                    continue;
                }
                // Properties with no recorded service go nowhere else in this loop and only reach
                // the cache at the end.
                if (!StringOperations.isEmpty(serviceNameFromProperty))
                {
                    // An existing value decides the case: none means add, mutable means replace
                    // with a CONTROLLER value, immutable means keep the current one.
                    AgentConfigPropertyValue agentPropConfigVal = this.getAgentConfigPropertiesForServiceName(serviceNameFromProperty).get(name);
                    if (agentPropConfigVal == null)
                    {
                        agentPropConfigVal = new AgentConfigPropertyValue(value, AgentConfigOrigin.CONTROLLER);
                        if (isDebugEnabled)
                        {
                            logger.Debug($"Adding new service property [{name}] -> [{value}] from controller.");
                        }

                    }
                    else if (agentPropConfigVal.isMutable())
                    {
                        agentPropConfigVal = new AgentConfigPropertyValue(value, AgentConfigOrigin.CONTROLLER);
                        if (isDebugEnabled)
                        {
                            logger.Debug($"Updating service property [{name}] -> [{value}] from controller.");
                        }
                    }
                    else
                    {
                        // The retained value keeps its own origin and immutability, so
                        // updateExistingProperty later makes no callback and canRemove never
                        // removes it.
                        immutableOverwrittenProps.put(name, agentPropConfigVal);
                        logger.Info($"Ignoring modification of immutable property, retaining [{name}], value [{agentPropConfigVal.getValue()}]");
                    }

                    // kernel-properties values are loaded into kernel properties below instead of
                    // notifying service listeners.
                    if (serviceNameFromProperty.Equals("kernel-properties"))
                    {
                        // some kernel like mixed service callgraph flags needs load time loading
                        koConfigProps.put(name, agentPropConfigVal.getValue());
                        continue;
                    }

                    // Values are grouped by service so each service is notified once with all its
                    // properties.
                    ADMap<string, AgentConfigPropertyValue>? serviceBucket = controllerServiceProperties.get(serviceNameFromProperty);
                    if (serviceBucket == null)
                    {
                        serviceBucket = new ADHashMap<string, AgentConfigPropertyValue>();
                        controllerServiceProperties.put(serviceNameFromProperty, serviceBucket);
                    }
                    serviceBucket.put(name, agentPropConfigVal);
                }
            }
            // Overwrites the controller values with the retained immutable ones so the snapshot
            // matches what the agent actually uses; this changes the caller's map.
            foreach (string propName in immutableOverwrittenProps.Keys)
            {
                AgentConfigPropertyValue propVal = immutableOverwrittenProps.get(propName);
                agentProps.put(propName, propVal.getValue());
            }

            //async-eum module load time needs
            if (koConfigProps.Count > 0)
            {
                // Loaded before any listener runs so kernel settings are in place when listeners
                // react.
                KernelProperties.getKernelProperties().load(koConfigProps);
            }
            // everything before this log should be local, and everything after this log should come to us from the controller ConfigChange/TorleLinResponse.
            logger.Info("************ Started applying service properties from controller ***************");
            // Mutable CONTROLLER-origin annotation values missing from this set are reset to an
            // empty string, then the new ones are stored.
            this.updateAnnotationPropertiesCacheAfterRefresh(modifiedAnnotationProperties, AgentConfigOrigin.CONTROLLER);
            // Each known service is checked for removals; services absent from this set get an
            // empty map, so all their mutable controller-origin properties with listeners are
            // removed.
            foreach (string serviceName in this.serviceProperties.getAllKeys())
            {
                ADMap<string, AgentConfigPropertyValue>? serviceMap = controllerServiceProperties.get(serviceName);
                if (serviceMap == null)
                {
                    serviceMap = AgentCollectionHelper.emptyMap<string, AgentConfigPropertyValue>();
                }
                this.removePropertiesAfterRefresh(serviceName, serviceMap, AgentConfigOrigin.CONTROLLER);
            }
            // Notification follows removal; only services whose property names were routed from
            // this set are notified.
            foreach (string serviceName in controllerServiceProperties.Keys)
            {
                ADMap<string, AgentConfigPropertyValue> serviceMap = controllerServiceProperties.get(serviceName);
                this.notifyListeners(serviceName, serviceMap);
            }
            logger.Info("------------ Finished applying service properties from controller ---------------\n");
            // The snapshot is taken after immutable values were written back into agentProps.
            latestNodePropertiesFromController = CollectionHelper.unmodifiableMap(agentProps);
            logger.Info("****************************** start update local cache ******************************-");
            // Runs last so annotation names stored above are skipped by the cache.
            updatePropertiesCacheAfterRefresh(allReadableProperties,  AgentConfigOrigin.CONTROLLER);
            logger.Info("----------------------------- finish update local cache -------------------------------");
        }

        /// <summary>
        /// Applies new values for one service, calling listeners only for properties that have
        /// them; properties without listeners are not stored in the service bucket.
        /// </summary>
        private void notifyListeners(string serviceName, ADMap<string, AgentConfigPropertyValue> servicePropertiesRead)
        {
            ADMap<string, ADHashSet<IServicePropertyListener>>? serviceProps = servicePropertyListeners.get(serviceName);
            if (serviceProps == null)
            {
                return;
            }
            // Creates the bucket on first use so later refreshes can compare against it.
            ADMap<string, AgentConfigPropertyValue>? oldServicePropBucket = serviceProperties.get(serviceName);
            if (oldServicePropBucket == null)
            {
                oldServicePropBucket = new ADHashMap<string, AgentConfigPropertyValue>();
                serviceProperties.put(serviceName, oldServicePropBucket);
            }
            foreach (string propertyName in servicePropertiesRead.Keys)
            {
                AgentConfigPropertyValue newConfigProperty = servicePropertiesRead.get(propertyName);
                // Each property runs in its own try, so an exception from one listener stops the
                // remaining listeners of that property but not later properties.
                if (serviceProps.containsKey(propertyName))
                {
                    ADHashSet<IServicePropertyListener> listeners = serviceProps.get(propertyName);
                    try
                    {
                        if (!oldServicePropBucket.containsKey(propertyName))
                        {
                            this.addNewProperty(oldServicePropBucket, serviceName, propertyName, newConfigProperty, listeners);
                        }
                        else
                        {
                            this.updateExistingProperty(oldServicePropBucket, serviceName, propertyName, newConfigProperty, listeners);
                        }
                        // The pending update is dropped only after delivery succeeded; if a
                        // listener throws, the pending entry stays.
                        this.newListeners.remove(propertyName);
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex, $"Error in updating service config propertyName {propertyName}");
                    }
                }
            }
        }

        /// <summary>
        /// Calls every listener with the value, repeats it to annotation listeners, then stores it;
        /// storing last means that if a listener throws, the property stays absent and counts as
        /// new next time.
        /// </summary>
        private void addNewProperty(ADMap<string, AgentConfigPropertyValue> currentServiceProps, string serviceName, string propertyName, AgentConfigPropertyValue newConfigProperty, ADHashSet<IServicePropertyListener> listeners)
        {
            string value = newConfigProperty.getValue();
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"Call back for new property for service [{serviceName}]property key [{propertyName}] Value [{value}]");
            }
            foreach (IServicePropertyListener listener in listeners)
            {
                listener.servicePropertyChanged(serviceName, propertyName, value);
            }
            //also propagate changes to agent where annotations are specified
            annotationPropertyManager.propagate(propertyName, value);
            // Stores the value object itself, keeping its origin and mutability for later
            // canRemove and mutability checks.
            currentServiceProps.put(propertyName, newConfigProperty);
        }

        /// <summary>
        /// Notifies and stores only when the current value is mutable and the string differs; an
        /// equal or immutable value leaves listeners and the bucket untouched.
        /// </summary>
        private void updateExistingProperty(ADMap<string, AgentConfigPropertyValue> currentServiceProps, string serviceName, string propertyName, AgentConfigPropertyValue newConfigProperty, ADHashSet<IServicePropertyListener> listeners)
        {
            bool isDebugEnabled = logger.IsDebugEnabled;
            AgentConfigPropertyValue currentConfigPropertyValue = currentServiceProps.get(propertyName);
            string? value = newConfigProperty.getValue()!;
            if (isDebugEnabled)
            {
                logger.Debug($"Current Service Props -{propertyName}-{currentConfigPropertyValue.getValue()}");
            }
            // For example, current "5" (mutable) and new "5" makes no call; new "7" calls every
            // listener with "7" and replaces the stored value.
            if (currentConfigPropertyValue.isMutable() && !EqualsUtil.safeCompareStrings(currentConfigPropertyValue.getValue(), value))
            {
                if (isDebugEnabled)
                {
                    logger.Debug($"Call back for changed propertyName for service [{serviceName}]propertyName key [{propertyName}] Value [{value}]");
                }
                foreach (IServicePropertyListener listener in listeners)
                {
                    listener.servicePropertyChanged(serviceName, propertyName, value);
                }
                //also propagate changes to agent in annotation specified places
                annotationPropertyManager.propagate(propertyName, value);
                currentServiceProps.put(propertyName, newConfigProperty);
            }
        }

        /// <summary>
        /// Removes a service's properties that have listeners, pass canRemove for this origin and
        /// are missing from propertiesRead, calling each listener with an empty string to mean
        /// removal.
        /// </summary>
        private void removePropertiesAfterRefresh(string serviceName, ADMap<string, AgentConfigPropertyValue> propertiesRead, AgentConfigOrigin? origin)
        {
            ADMap<string, AgentConfigPropertyValue>? currentServiceProps = serviceProperties.get(serviceName);
            if (currentServiceProps == null)
            {
                return;
            }
            ADMap<string, ADHashSet<IServicePropertyListener>>? serviceProps = servicePropertyListeners.get(serviceName);
            if (serviceProps == null)
            {
                return;
            }
            IEnumerator<string> iter = currentServiceProps.Keys.GetEnumerator();
            // Names are collected first and removed after the loop, because the bucket cannot
            // change while its keys are being enumerated.
            List<string> removeList = new List<string>();
            while (iter.MoveNext())
            {
                string propertyName = iter.Current;
                if (serviceProps.containsKey(propertyName))
                {
                    AgentConfigPropertyValue removedConfigValue = currentServiceProps.get(propertyName);
                    // Values from the other origin or immutable ones are never removed here, so a
                    // controller refresh cannot drop a value that came from the XML.
                    if (canRemove(removedConfigValue, origin))
                    {
                        if (!propertiesRead.containsKey(propertyName))
                        {
                            //remove the property, controller does not know of this property
                            //controller may have gone down.
                            //we are removing these not because they are removed from the XML config,
                            //they may never have been added through XML config,
                            //this removal is happening because controllers property map refresh do not want
                            //these
                            logger.Debug($"Call back for removed property for service [{serviceName}] for property key [{propertyName}]");
                            removeList.Add(propertyName);
                            foreach (IServicePropertyListener listener in serviceProps.get(propertyName))
                            {
                                // Listeners get an empty string, not null, to signal that the
                                // value is gone.
                                listener.servicePropertyChanged(serviceName, propertyName, "");//remove the current value
                            }
                            //also propagate changes to agent where annotations are specified
                            annotationPropertyManager.propagate(propertyName, "");
                        }
                    }
                }
            }
            // Removal from the bucket follows the callbacks, so listeners run while the old value
            // is still stored.
            foreach (string removedPropName in removeList)
            {
                currentServiceProps.remove(removedPropName);
            }
        }

        /// <summary>
        /// Fills the outgoing controller request: -1 asks for a full property set, otherwise the
        /// stored timestamp asks for changes since then.
        /// </summary>
        public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
        {
            NodeProperties nodeProperties;
            if (appAgentConfigRequest.isFullConfigUpdateRequested())
            {
                nodeProperties = new NodeProperties(-1, null);
            }
            else
            {
                nodeProperties = new NodeProperties(appAgentConfigTimeStamp, null);
            }
            appAgentConfigRequest.setNodeProperties(nodeProperties);
        }

        /// <summary>
        /// Handles the controller response under the update lock: without node properties it serves
        /// pending listeners from the cache; with them it stores the new timestamp and applies the
        /// set.
        /// </summary>
        public virtual void serviceConfigChanged(IAppAgentConfigurationRequest configResponse)
        {
            NodeProperties nodeProperties = configResponse.getNodeProperties();
            lock (propertyUpdateLock)
            {
                // A response without node properties is the only point where queued pending
                // updates run and the queue is cleared.
                if(nodeProperties == null)
                {
                    updatePropertiesForNewListeners();
                }
                else { 
                // The timestamp is stored even when agent-overwrite makes the refresh ignore the
                // properties.
                this.appAgentConfigTimeStamp = nodeProperties.getTimestamp();
                ADMap<string, string> agentProps = com.alvirel.ee.controller.api.dto.NameValuePair.convertNameValuePairsToMap(nodeProperties.getNameValuePairs());
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Watchdog timestamp set to >{this.appAgentConfigTimeStamp}");
                    logger.Debug("Controller updates >>");
                    //this is an unbounded map
                    foreach (string name in agentProps.Keys)
                    {
                        logger.Debug($"name [{name}], value [{agentProps.get(name)}]");
                    }
                }
                // property values may be different. Have to invoke listeners.
                this.refreshServicePropertiesFromController(agentProps);
                }
            }
        }

        /// <summary>
        /// Resets mutable annotation values of this origin that are missing from newProperties by
        /// propagating an empty string, then stores all new values, replacing entries with the same
        /// name.
        /// </summary>
        private void updateAnnotationPropertiesCacheAfterRefresh(ADMap<string, AgentConfigPropertyValue> newProperties, AgentConfigOrigin? origin)
        {
            //update changed property
            List<string> removedEumAgentProps = new List<string>();
            ADIterator<string> annotationsIterator = annotationProperties.keySetIterator();
            while (annotationsIterator.hasNext())
            {
                string annotation = annotationsIterator.next();
                AgentConfigPropertyValue configValue = annotationProperties.get(annotation);
                // For example, with origin CONTROLLER a mutable controller value missing from the
                // new set is reset, while a value from the XML stays untouched.
                if (canRemove(configValue, origin) && !newProperties.containsKey(annotation))
                {
                    annotationPropertyManager.propagate(annotation, "");
                    logger.Info($"[{annotation}] removed from the setting, the property will be reset");
                    removedEumAgentProps.Add(annotation);
                }
            }
            foreach (string propName in removedEumAgentProps)
            {
                annotationProperties.remove(propName);
            }
            // Stored after removal so a name present in both sets keeps its new value.
            annotationProperties.putAll(newProperties);
        }

        /// <summary>
        /// Brings the cache in line with one origin's latest set: mutable entries of that origin
        /// missing from it are dropped, then every non-annotation property from it is stored.
        /// </summary>
        private void updatePropertiesCacheAfterRefresh(ADConcurrentHashMap<string, AgentConfigPropertyValue> newProperties, AgentConfigOrigin? origin)
        {
            ADIterator<string> latestPropertyIterator = latestNodeProperties.keySetIterator();
            List<string> removedLatestProps = new List<string>();
            while (latestPropertyIterator.hasNext())
            {
                string property = latestPropertyIterator.next();
                AgentConfigPropertyValue configValue = latestNodeProperties.get(property);
                // Entries from the other origin or immutable ones stay in the cache.
                if (canRemove(configValue, origin) && !newProperties.containsKey(property))
                {
                    logger.Info($"[{property}] removed from the cache");
                    removedLatestProps.Add(property);
                }
            }
            foreach (string propName in removedLatestProps)
            {
                latestNodeProperties.remove(propName);
            }
            ADIterator<string> iterator = newProperties.keySetIterator();
            while (iterator.hasNext())
            {
                string propertyName = iterator.next();
                string trimmedPropName = propertyName.Trim();
                // The warning is only logged; the key is stored as received, untrimmed.
                if (!propertyName.Equals(trimmedPropName))
                {
                    logger.Warn($"{LEADING_TRAILING_SPACE_IN_PROPERTY_WARNING} '{propertyName}'");
                }
                //we are adding to the cache only node properties
                //service properties are stored in serviceProperties field
                if (!annotationProperties.containsKey(propertyName))
                {
                    // Annotation names are skipped because annotationProperties already holds
                    // them.
                    AgentConfigPropertyValue latestValue = newProperties.get(propertyName);
                    logger.Info($"update property cache [{propertyName}] set to [{latestValue}]");
                    latestNodeProperties.put(propertyName, latestValue);
                }
            }
        }

        /// <summary>
        /// True only when the value is mutable and came from the same origin as the refresh; for
        /// example a mutable APP_AGENT_CONFIG value is kept during a CONTROLLER refresh.
        /// </summary>
        private bool canRemove(AgentConfigPropertyValue configPropertyValue, AgentConfigOrigin? origin)
        {
            return configPropertyValue.isMutable() && origin.Equals(configPropertyValue.getOrigin());
        }

        /// <summary>
        /// Runs every queued pending update, then empties the queue whether or not each update
        /// found a cached value.
        /// </summary>
        private void updatePropertiesForNewListeners()
        {
            foreach (UpdateProperty listener in newListeners.getAllValues())
            {
                listener.update();
            }
            // Entries that found no cached value are discarded too; they are not retried.
            newListeners.clear();
        }

        /// <summary>
        /// A deferred action that delivers a cached value to a listener registered after that value
        /// arrived.
        /// </summary>
        protected internal interface UpdateProperty
        { 
            void update();
        }

        /// <summary>
        /// Base for pending updates that only need a property name.
        /// </summary>
        private abstract class UpdateOnAddListener : UpdateProperty
        {
            protected internal readonly string propertyName;

            public UpdateOnAddListener(string propertyName)
            {
                this.propertyName = propertyName;
            }
            public abstract void update();
        }

        /// <summary>
        /// Pending update for an annotation node-property listener registered through
        /// registerNodePropertyListener.
        /// </summary>
        private class UpdateOnAddAnnotationMethodListener : UpdateOnAddListener
        {
            private AgentConfigWatchdog watchdog;

            public UpdateOnAddAnnotationMethodListener(AgentConfigWatchdog watchdog, string propertyName)
            : base(propertyName)
            {
                this.watchdog = watchdog;
            }
            /// <summary>
            /// Moves the cached value into annotationProperties after delivering it, so it is no
            /// longer treated as an unclaimed node property.
            /// </summary>
            public override void update()
            {
                logger.Info($"Try applying cache for new node property listener [{propertyName}]");
                AgentConfigPropertyValue? nodePropertyValue = watchdog.latestNodeProperties.get(propertyName);
                if (nodePropertyValue == null)
                {
                    logger.Debug($"No cache found for new added node property Listener [{propertyName}], will not update the property");
                    return;
                }
                logger.Info($"Applying property for new added node property listener, set [{propertyName}] to [{nodePropertyValue}]");
                watchdog.annotationPropertyManager.propagate(propertyName, nodePropertyValue.getValue());
                watchdog.annotationProperties.put(propertyName, nodePropertyValue);
                watchdog.latestNodeProperties.remove(propertyName);
            }
        }
        /// <summary>
        /// Pending update for a service property listener registered through addListener.
        /// </summary>
        private class UpdateOnAddServiceListener : UpdateProperty
        {
            private AgentConfigWatchdog watchdog;
            private string? propertyName;
            private string? serviceName;

            public UpdateOnAddServiceListener(AgentConfigWatchdog watchdog, string propertyName, string serviceName)
            {
                this.watchdog = watchdog;
                this.propertyName = propertyName;
                this.serviceName = serviceName;
            }
            public virtual void update()
            {
                // Listeners of kernel-properties are never served from the cache; those values
                // only reach kernel properties during a controller refresh.
                if (serviceName.Equals("kernel-properties"))
                {
                    logger.Warn($"Property update for registering kernel property [{propertyName}] listenersignored");
                    return;
                }
                logger.Debug($"Try applying cache for new added service listener [{propertyName}]");

                // Without a cached value nothing happens.
                AgentConfigPropertyValue? value = watchdog.latestNodeProperties.get(propertyName);
                if (value == null)
                {
                    logger.Debug($"No cache found for new added service Listener [{propertyName}], will not update the property");
                    return;
                }
                logger.Info($"Applying property for new added service listener from cache, set [{propertyName}] to [{value}]");
                ADMap<string, AgentConfigPropertyValue>? serviceConfigPropertyMap;
                serviceConfigPropertyMap = watchdog.serviceProperties.get(serviceName);
                if (serviceConfigPropertyMap == null)
                {
                    serviceConfigPropertyMap = new ADHashMap<string, AgentConfigPropertyValue>();
                    watchdog.serviceProperties.put(serviceName, serviceConfigPropertyMap);
                }

                // Goes through addNewProperty, so every listener for the property is called,
                // annotation listeners get the value too and the service bucket stores it.
                ADHashSet<IServicePropertyListener>? listeners = watchdog.servicePropertyListeners.get(serviceName).get(propertyName);
                watchdog.addNewProperty(serviceConfigPropertyMap, serviceName, propertyName, value, listeners);
                // The cached entry is removed once delivered, so it is not served again.
                watchdog.latestNodeProperties.remove(propertyName);
            }
        }
    }
}
