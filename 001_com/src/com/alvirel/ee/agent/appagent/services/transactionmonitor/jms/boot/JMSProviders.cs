/*
 * Maps package-name prefixes such as "activemq." or "com.tibco." to messaging-provider display
 * names, and keeps a separate collection of just those prefixes. Both are built once during static
 * initialization, the map first and then the prefix set from its keys, and are read through the
 * two static getters.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.boot
{
	using com.alvirel.ee.util.csspecific.collections;
	using com.alvirel.ee.util.collections;

	public class JMSProviders
	{
		public const string ACTIVE_MQ = "Active MQ";
		public const string WEBSPHERE_MQ = "Websphere MQ";
		public const string IBM_WEBSPHERE = "IBM Websphere";
		public const string ORACLE_WEBLOGIC = "Oracle Weblogic";
		public const string OPEN_MQ = "Open MQ";
		public const string TIBCO_MQ = "TIBCO Message Server";
		public const string FIORANO_MQ = "Fiorano MQ";
		public const string PROGRESS_SONIC_MQ = "Progress Sonic MQ";
		public const string JBOSS_MQ = "JBoss Message Server";
		public const string ORACLE_AQ = "Oracle AQ";
		public const string OC4J = "OC4J Message Server";

		/// <summary>
		/// Static initializers run in textual order, so this field must stay above jmsPackageID;
		/// otherwise initializeJmsPackageId would receive a null map.
		/// </summary>
		private static readonly com.alvirel.ee.util.csspecific.collections.ADMap<string, string> jmsPackageIDVsProviderName = initializeJmsPackageIDVsProviderName();

		/// <summary>
		/// Keys are distinct prefixes ending in a dot, so the map ends with eleven entries, one per
		/// provider constant.
		/// </summary>
		private static com.alvirel.ee.util.csspecific.collections.ADMap<string, string> initializeJmsPackageIDVsProviderName()
		{
			com.alvirel.ee.util.csspecific.collections.ADHashMap<string, string> temp = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, string>();
			temp.put("activemq.", ACTIVE_MQ);
			temp.put("ibm.mq.", WEBSPHERE_MQ);
			temp.put("com.ibm.", IBM_WEBSPHERE);
			temp.put("weblogic.", ORACLE_WEBLOGIC);
			temp.put("com.sun.", OPEN_MQ);
			temp.put("com.tibco.", TIBCO_MQ);
			temp.put("fiorano.", FIORANO_MQ);
			temp.put("progress.", PROGRESS_SONIC_MQ);
			temp.put("org.jboss.", JBOSS_MQ);
			temp.put("oracle.", ORACLE_AQ);
			temp.put("com.evermind.", OC4J);
			return CollectionHelper.unmodifiableMap(temp);
		}

		private static readonly System.Collections.Generic.ICollection<string> jmsPackageID = initializeJmsPackageId();

		private static com.alvirel.ee.util.csspecific.collections.ADHashSet<string> initializeJmsPackageId()
		{
			return CollectionHelper.unmodifiableSet(CollectionHelper.getAllKeys(jmsPackageIDVsProviderName));
		}

		/// <summary>
		/// Returns the shared instance built at class load, not a copy.
		/// </summary>
		public static com.alvirel.ee.util.csspecific.collections.ADMap<string, string> getJmsPackageIDVsProviderName()
		{
			return jmsPackageIDVsProviderName;
		}

		public static System.Collections.Generic.ICollection<string> getJmsPackageID()
		{
			return jmsPackageID;
		}
	}

}
