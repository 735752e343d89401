/*
 * Maps a package-name fragment of a JMS client library to a readable provider name. The static
 * constructor fills the map and then records its key set in jmsPackageID for callers to scan.
 * Static field initializers run before the static constructor body, so the map and the name
 * constants are already set when the Add calls run.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.boot
{
    public class JMSProviders
    {
        static JMSProviders()
        {
            jmsPackageIDVsProviderName.Add("apache.activemq", ACTIVE_MQ);
            jmsPackageIDVsProviderName.Add("ibm.mq", WEBSPHERE_MQ);
            jmsPackageIDVsProviderName.Add("ibm.mq", IBM_WEBSPHERE);
            jmsPackageIDVsProviderName.Add("bea.weblogic", ORACLE_WEBLOGIC);
            jmsPackageIDVsProviderName.Add("mqsoftware.openmq", OPEN_MQ);
            jmsPackageIDVsProviderName.Add("tibco.tibjms", TIBCO_MQ);
            jmsPackageIDVsProviderName.Add("fiorano.jms.runtime", FIORANO_MQ);
            jmsPackageIDVsProviderName.Add("sonicsoftware.jms", PROGRESS_SONIC_MQ);
            jmsPackageIDVsProviderName.Add("jboss.mq", JBOSS_MQ);
            jmsPackageIDVsProviderName.Add("oracle.jms.AQedMessageConsumer", ORACLE_AQ);
            jmsPackageIDVsProviderName.Add("oracle.j2ee.jms", OC4J);

            // Taken after all entries are added, so it holds the keys registered above.
            jmsPackageID = jmsPackageIDVsProviderName.Keys;
        }

        public static readonly String ACTIVE_MQ = "Apache ActiveMQ";

        public static readonly String WEBSPHERE_MQ = "Websphere MQ";

        /// <summary>
        /// Holds the same text as WEBSPHERE_MQ, so both yield "Websphere MQ".
        /// </summary>
        public static readonly String IBM_WEBSPHERE = "Websphere MQ";

        public static readonly String ORACLE_WEBLOGIC = "Oracle Weblogic";

        public static readonly String OPEN_MQ = "Sun OpenMQ";

        public static readonly String TIBCO_MQ = "Tibco MQ";

        public static readonly String FIORANO_MQ = "Fiorano MQ";

        public static readonly String PROGRESS_SONIC_MQ = "Progress Sonic MQ";

        public static readonly String JBOSS_MQ = "Jboss MQ";

        public static readonly String ORACLE_AQ = "Oracle AQ";

        public static readonly String OC4J = "Oracle OC4J";

        /// <summary>
        /// Keyed by package fragment such as "apache.activemq", valued by one of the provider-name
        /// constants above.
        /// </summary>
        public static NonSynchronizedHashMap<string, string> jmsPackageIDVsProviderName = new NonSynchronizedHashMap<string, string>();

        public static ICollection<string> jmsPackageID;
    }
}
