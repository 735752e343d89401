/*
 * Holds the custom backend rules read from the "backend-resolvers" block of the service config,
 * one rule set each for HTTP, JMS and JDBC exit calls. parseConfig builds three fresh sets from
 * the XML and publishes them into static atomic references only after every resolver has been
 * read. The static match methods scan the published sets without locking, so exit call code can
 * resolve a host, queue or URL while a new config is being parsed. On a config change the sets are
 * rebuilt, then the exit call registry's local caches are cleared.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.host;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;
using System;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

    public class CustomBackendMatcher : IAgentXMLServiceConfigListener
    {

        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.CustomBackendMatcher");

		/// <summary>
		/// Static and shared by every instance; each parse replaces a whole set through the
		/// reference and never changes a published set in place.
		/// </summary>
		internal static IAgentAtomicReference<ADHashSet<CustomHTTPBackend>> httpBackends = new AgentAtomicReferenceImpl<ADHashSet<CustomHTTPBackend>>();
		internal static IAgentAtomicReference<ADHashSet<CustomJMSBackend>> jmsBackends = new AgentAtomicReferenceImpl<ADHashSet<CustomJMSBackend>>();
        internal static IAgentAtomicReference<ADHashSet<CustomJDBCBackend>> jdbcBackends = new AgentAtomicReferenceImpl<ADHashSet<CustomJDBCBackend>>();

        public CustomBackendMatcher(IServiceConfigData serviceConfigData)
        {
            parseConfig(serviceConfigData);
        }

        /// <summary>
        /// A null config, a missing "backend-resolvers" node or an exception in the loop all leave
        /// the previously published sets in place, because the set calls are only reached after the
        /// loop ends.
        /// </summary>
        private void parseConfig(IServiceConfigData serviceConfigData)
        {
            ADHashSet<CustomHTTPBackend> newHttpBackends = new ADHashSet<CustomHTTPBackend>();
            ADHashSet<CustomJMSBackend> newJmsBackends = new ADHashSet<CustomJMSBackend>();
            ADHashSet<CustomJDBCBackend> newJdbcBackends = new ADHashSet<CustomJDBCBackend>();
            
            if (serviceConfigData == null)
            {
                return;
            }
            try
            {
                Element backendResolversNode = XMLParseUtility.getFirstDirectChildUnderWithName((Element)serviceConfigData.getConfigElement(), "backend-resolvers");
                if (backendResolversNode == null)
                {
                    return;
                }
                // Resolvers are handled in document order. type is compared case-insensitively, so
                // "http" and "HTTP" both pick the HTTP branch. A resolver with an empty name or an
                // unrecognised type is dropped without a log entry.
                foreach (Element resolver in XMLParseUtility.getListOfDirectSiblingsUnderWithName(backendResolversNode, "backend-resolver"))
                {
                    ADMap<string, string> resolverAttrMap = XMLParseUtility.getAttributeMapForElement(resolver);
                    string name = resolverAttrMap.get("name").Trim();
                    string type = resolverAttrMap.get("type").Trim();
                    string resolution = StringOperations.defaultIfEmpty(resolverAttrMap.get("resolution"), "").Trim();
                    if (StringOperations.eqIgnoresCase("HTTP", type) && !StringOperations.isEmpty(name))
                    {
                        CustomHTTPBackend httpBackend = new CustomHTTPBackend(name);
                        parseHTTPBackend(resolver, httpBackend);
                        // Unlike type, resolution is compared case-sensitively, so only the exact
                        // lowercase "converge" turns on converging.
                        if (resolution.Equals("converge"))
                        {
                            httpBackend.setConverge(true);
                        }
                        newHttpBackends.add(httpBackend);
                    }
                    else if (StringOperations.eqIgnoresCase("JMS", type) && !StringOperations.isEmpty(name))
                    {
                        CustomJMSBackend jmsBackend = new CustomJMSBackend(name);
                        parseJMSBackend(resolver, jmsBackend);
                        newJmsBackends.add(jmsBackend);
                    }
                    else if (StringOperations.eqIgnoresCase("JDBC", type) && !StringOperations.isEmpty(name))
                    {
                        CustomJDBCBackend jdbcBackend = new CustomJDBCBackend(name);
                        parseJDBCBackend(resolver, jdbcBackend);
                        newJdbcBackends.add(jdbcBackend);
                    }
                }
                // The sets are published only now, so readers never see one that is half built.
                // The three set calls are separate, so a matcher may briefly see the new HTTP set
                // beside the old JMS or JDBC set.
                httpBackends.set(newHttpBackends);
                jmsBackends.set(newJmsBackends);
                jdbcBackends.set(newJdbcBackends);
                // Runs after the sets are published, so each get() here returns one of the sets
                // just built.
                logConfiguredCustomBackends();
            }
            catch (Exception e)
            {
                logger.Error(e, "Error in parsing custom backend matching config");
            }
        }

        private void logConfiguredCustomBackends()
        {
            if (httpBackends.get().Count > 0)
            {
                logger.Info($"HTTP custom backends configured :{httpBackends}");
            }
            if (jmsBackends.get().Count > 0)
            {
                logger.Info($"JMS custom backends configured :{jmsBackends}");
            }
            if (jdbcBackends.get().Count > 0)
            {
                logger.Info($"JDBC custom backends configured :{jdbcBackends}");
            }
        }

        /// <summary>
        /// Reads each "match-property" child of the resolver. Only a property named "url" (any
        /// case) is applied; other names are converted and then ignored. A repeated "url" calls the
        /// setter again, in document order.
        /// </summary>
        private void parseJDBCBackend(Element resolver, CustomJDBCBackend jdbcBackend)
        {
            foreach (Element backendProperty in XMLParseUtility.getListOfDirectSiblingsUnderWithName(resolver, "match-property"))
            {
                string propertyName = XMLParseUtility.getAttributeMapForElement(backendProperty).get("name");
                // A property without a name is logged at Info level and skipped; the other
                // properties of the same resolver are still read.
                if (propertyName == null)
                {
                    logger.Info("Attribute 'name' must be specified for 'match-property' element");
                    continue;
                }
                propertyName = propertyName.Trim();
                // The node is converted before the name is checked, so a property with an
                // unrecognised name still goes through convertNode.
                StringMatch backendMatch = ParserUtil.convertNode(backendProperty);
                if (StringOperations.eqIgnoresCase("url", propertyName))
                {
                    jdbcBackend.setUrlMatch(backendMatch);
                }

            }
        }

        /// <summary>
        /// Maps the property names host, port, query and url (case-insensitive) to their setters.
        /// Any other name is ignored, and a repeated name calls its setter again with the later
        /// element.
        /// </summary>
        private void parseHTTPBackend(Element resolver, CustomHTTPBackend httpBackend)
        {
            foreach (Element backendProperty in XMLParseUtility.getListOfDirectSiblingsUnderWithName(resolver, "match-property"))
            {
                string propertyName = XMLParseUtility.getAttributeMapForElement(backendProperty).get("name");
                if (propertyName == null)
                {
                    logger.Info("Attribute 'name' must be specified for 'match-property' element");
                    continue;
                }
                propertyName = propertyName.Trim();
                StringMatch backendMatch = ParserUtil.convertNode(backendProperty);
                if (StringOperations.eqIgnoresCase("host", propertyName))
                {
                    httpBackend.setHostMatch(backendMatch);
                }
                else if (StringOperations.eqIgnoresCase("port", propertyName))
                {
                    httpBackend.setPortMatch(backendMatch);
                }
                else if (StringOperations.eqIgnoresCase("query", propertyName))
                {
                    httpBackend.setQueryMatch(backendMatch);
                }
                else if (StringOperations.eqIgnoresCase("url", propertyName))
                {
                    httpBackend.setUrlMatch(backendMatch);
                }
            }
        }

        /// <summary>
        /// Only a property named "queue" (any case) is applied to a JMS backend.
        /// </summary>
        private void parseJMSBackend(Element resolver, CustomJMSBackend jmsBackend)
        {
            foreach (Element backendProperty in XMLParseUtility.getListOfDirectSiblingsUnderWithName(resolver, "match-property"))
            {
                string propertyName = XMLParseUtility.getAttributeMapForElement(backendProperty).get("name");
                if (propertyName == null)
                {
                    logger.Info("Attribute 'name' must be specified for 'match-property' element");
                    continue;
                }
                propertyName = propertyName.Trim();
                StringMatch backendMatch = ParserUtil.convertNode(backendProperty);
                if (StringOperations.eqIgnoresCase("queue", propertyName))
                {
                    jmsBackend.setQueueMatch(backendMatch);
                }
            }
        }
        
        /// <summary>
        /// Returns the first backend in the set's enumeration whose isMatch accepts the host, or
        /// null if none does. When several rules match, the winner depends on that enumeration
        /// order, not on the order of the XML. The null check covers the time before any set has
        /// been published.
        /// </summary>
        public static CustomHTTPBackend matchHTTPBackend(HTTPHost httpHost)
        {
            if (httpBackends.get() != null)
            {
                foreach (CustomHTTPBackend backend in httpBackends.get())
                {
                    if (backend.isMatch(httpHost))
                    {
                        return backend;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same first-match scan as matchHTTPBackend, keyed by queue name; returns null when
        /// nothing matches or nothing has been published.
        /// </summary>
        public static CustomJMSBackend matchJMSBackend(string queueName)
        {
            if (jmsBackends.get() != null)
            {
                foreach (CustomJMSBackend backend in jmsBackends.get())
                {
                    if (backend.isMatch(queueName))
                    {
                        return backend;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same first-match scan, keyed by the JDBC URL.
        /// </summary>
        public static CustomJDBCBackend matchJDBCBackend(string jdbcURL)
        {
            if (jdbcBackends.get() != null)
            {
                foreach (CustomJDBCBackend backend in jdbcBackends.get())
                {
                    if (backend.isMatch(jdbcURL))
                    {
                        return backend;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The caches are cleared after the reparse, so any entries built again read the newly
        /// published sets. If the reparse failed, the old sets are still in force.
        /// </summary>
        public virtual void serviceConfigChanged(IServiceConfigData serviceConfigData)
        {
            parseConfig(serviceConfigData);
            TransactionMonitoringService.getTransactionMonitor().getTransactionRegistry().getExitCallRegistry().clearLocalCaches();
        }
    }

}
