namespace com.alvirel.ee.agent.appagent.services.jmxservice
{
	/// <summary>
	/// Entries in this class may be mutated by multiple threads.
	/// </summary>
	public class JMXServiceConfig
	{
		/// <summary>
		/// Entries in this class may be mutated by multiple threads.
		/// 
		/// Max percent usage value for a given data metric for which to take a snapshot
		/// </summary>
		public static volatile int thresholdPercentatge;

		/// <summary>
		/// Entries in this class may be mutated by multiple threads.
		/// 
		/// Whether to capture data type
		/// </summary>
		public static volatile bool jmxDataEnabled;

		/// <summary>
		/// Entries in this class may be mutated by multiple threads.
		/// 
		/// Whether to ignore MBeans which contain a wildcard characters
		/// </summary>
		public static volatile bool excludeObjectNamesWithWildcards = false;

		/// <summary>
		/// Entries in this class may be mutated by multiple threads.
		/// 
		/// Whether to capture appserver data type
		/// </summary>
		public static volatile bool jmxAppserverEnabled;

		/// <summary>
		/// Entries in this class may be mutated by multiple threads.
		/// 
		/// timeInterval in secods to poll jmx server for appserver data )
		/// </summary>
		public static volatile int jmxServerMetricsUpdateIntervalInSeconds;

		/// <summary>
		/// Entries in this class may be mutated by multiple threads.
		/// 
		/// timeInterval in secods to poll jmx jvm for metrics
		/// </summary>
		public static volatile int jmxJVMMetricsUpdateIntervalInSeconds;

		/// <summary>
		/// Entries in this class may be mutated by multiple threads.
		/// 
		/// Wait these many seconds for MBeanServer to be available in InstrumentMBeanServersThread.
		/// </summary>
		public static volatile int jmxServerMBeanFinderDelayInSeconds;

		/// <summary>
		/// Entries in this class may be mutated by multiple threads.
		/// 
		/// Retry attempts for InstrumentMBeanServersThread.
		/// </summary>
		public static volatile int jmxServerMBeanFinderRetries;
		/// <summary>
		/// Settings are static and volatile, so a change written by one thread is seen by the
		/// polling threads without locking.
		/// </summary>
		public static volatile bool jmxShellEnabled;
		public static volatile bool jmxAgentResourceEnabled;
		/// <summary>
		/// Unlike the other fields, this one is not volatile.
		/// </summary>
		public static int jmxMemoryMetricRetryCount;

		public static bool isJmxAgentResourceEnabled()
		{
			return jmxAgentResourceEnabled;
		}

	}

}
