using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.boot;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.util.org.apache.log4j;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.host
{
    /// <summary>
    /// Maps a message provider class name to a JMS vendor name, remembering each answer.
    /// </summary>
    public class JMSProviderResolver
    {
        public static readonly string UNIDENTIFIED_JMS_PROVIDER = "UNIDENTIFIED_JMS_PROVIDER";

        internal static readonly Logger logger = Logger.getLogger(typeof(AgentRuleCompilerTask));

        /// <summary>
        /// this is just an optimization to avoid the iteration in findVendorName method
        /// get class name -> vendor name
        /// </summary>
        private static NonBlockingHashmap<string, string> classNameVsVendorName = new NonBlockingHashmap<string, string>();

        /// <summary>
        /// Gets the JMS provider vendor name from the jms message provider class.
        /// </summary>
        /// <param name="msgProviderClassName"> used to find the JMS Messaging Provider name</param>
        /// <returns> jms provider. Returns UNIDENTIFIED_JMS_PROVIDER when not found </returns>
        public static string getVendorName(string msgProviderClassName)
        {
            string msgVendorName = classNameVsVendorName.get(msgProviderClassName);
            if (msgVendorName == null)
            {
                msgVendorName = findVendorName(msgProviderClassName);
                // Misses are cached too, as the unidentified marker, so a class is searched only
                // once; two threads racing on the same name both search and store the same result.
                classNameVsVendorName.put(msgProviderClassName, msgVendorName);
                if (logger.isDebugEnabled())
                {
                    logger.debug("Found Message Provider Vendor Name as: " + msgVendorName + " for: " + msgProviderClassName);
                }
            }
            return msgVendorName;
        }

        private static string findVendorName(string cls)
        {
            // The first package ID contained in the class name wins, so the order of the ID list
            // decides between overlapping IDs; a null class name throws here.
            foreach (string jmsPkg in JMSProviders.jmsPackageID)
            {
                if (cls.Contains(jmsPkg))
                {
                    // Can return null if an ID has no provider entry; that null is cached and
                    // forces a search again next time.
                    return JMSProviders.jmsPackageIDVsProviderName.get(jmsPkg);
                }
            }
            return UNIDENTIFIED_JMS_PROVIDER;
        }

        public static bool isActiveMQ(string vendorName)
        {
            // Throws on a null vendor name; the constant is not the receiver.
            return vendorName.Equals(JMSProviders.ACTIVE_MQ);
        }

        public static bool isWeblogic(string vendorName)
        {
            return vendorName.Equals(JMSProviders.ORACLE_WEBLOGIC);
        }

        public static bool isWebsphere(string vendorName)
        {
            return vendorName.Equals(JMSProviders.IBM_WEBSPHERE);
        }
    }
}
