/*
 * Holds call-graph capture settings: the sampling interval, package prefixes to exclude and
 * include, the minimum duration for JDBC calls, whether SQL is reported raw, and whether hotspots
 * are on. Static factories build per-agent defaults through getDefaultValueInternal. Only the Java
 * default receives the non-empty prefix lists, while the .NET, PHP, Node.js, Python and Ruby
 * defaults all use one shared empty array. Both package arrays pass through ArrayUtils.copyOf in
 * the constructor and the setters, and a null array is stored as null.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.controller.api.dto
{
	public class CallGraphConfiguration : APersistentObject
	{
	  /// <summary>
	  /// Declared with new to hide an inherited member of the same name.
	  /// </summary>
	  private new const long serialVersionUID = 1L;

	  /// <summary>
	  /// Minimum value of the sampling rate, in milli-seconds.
	  /// </summary>
	  public const int MIN_SAMPLING_RATE = 10;

	  /// <summary>
	  /// Maximum value of the sampling rate, in milli-seconds.
	  /// </summary>
	  public const int MAX_SAMPLING_RATE = 60000;

	  /// <summary>
	  /// Used by getDefaultValueInternal as the default minimum JDBC call duration, in
	  /// milliseconds.
	  /// </summary>
	  public const int MIN_DURATION_FOR_JDBC_EXIT_CALLS = 10;

	  public const bool DEFAULT_HOTSPOTS_ENABLED = false;
	  
	  /// <summary>
	  /// Determines the sampling rate of the call graphs. Example: a value of 20 will sample a call graph once every 20 milli-seconds.
	  /// </summary>
	  private int samplingRateInMilliSeconds;

	  private string[] excludedPackages;

	  private string[] includedPackages;

	  /// <summary>
	  /// Left at 0 by both constructors; only the default factories set it to
	  /// MIN_DURATION_FOR_JDBC_EXIT_CALLS.
	  /// </summary>
	  private int minDurationForJDBCCallsInMilliSeconds;

	  /// <summary>
	  /// false - return PreparedStatement text with ?
	  /// true - return Raw sql.
	  /// </summary>
	  private bool rawSQL;
	  
	  /// <summary>
	  /// Set to DEFAULT_HOTSPOTS_ENABLED (false) only when the object is built through a factory
	  /// method.
	  /// </summary>
	  private bool hotspotsEnabled;
	  
	  /// <summary>
	  /// This prefix list is given only to the Java default, as its excluded packages. It is static
	  /// and shared, so it reaches instances only through setExcludedPackages.
	  /// </summary>
	  private static readonly string[] EXCLUDE_PACKAGES_LIST = new string[]{ CallGraphPackages.JAVA_CORE_PACKAGE_PREFIX, CallGraphPackages.JAVA_EXTENSION_PACKAGE_PREFIX, CallGraphPackages.COM_SUN_IMPLEMENTATION_CLASSES_PREFIX, CallGraphPackages.SUN_IMPLEMENTATION_CLASSES_PREFIX, CallGraphPackages.ORG_EXTENSION_PACKAGE_PREFIX, CallGraphPackages.BEA_SERVER_PACKAGE_PREFIX, CallGraphPackages.WEBLOGIC_SERVER_PACKAGE_PREFIX, CallGraphPackages.WEBLOGIC_SERVER_PACKAGE_PREFIX_2, CallGraphPackages.IBM_PACKAGE_PREFIX, CallGraphPackages.MYSQL_PACKAGE_PREFIX, CallGraphPackages.ORACLE_PACKAGE_PREFIX, CallGraphPackages.ORACLE_PACKAGE_PREFIX_2, CallGraphPackages.MICROSOFT_JDBC_PACKAGE_PREFIX, CallGraphPackages.OPENSYMPHONY_PACKAGE_PREFIX, CallGraphPackages.SOURCE_FORGE_PROJECTS_PREFIX, CallGraphPackages.JROCKIT_CORE_PACKAGE_PREFIX, CallGraphPackages.KODO_JPA_PACKAGE_PREFIX, CallGraphPackages.POINTBASE_PACKAGE_PREFIX, CallGraphPackages.TOPLINK_PACKAGE_PREFIX, CallGraphPackages.INFORMIX_CLASSES, CallGraphPackages.SYBASE_JDBC2_CLASSES, CallGraphPackages.SYBASE_JDBC3_CLASSES, CallGraphPackages.SYBASE_JDBC4_CLASSES, CallGraphPackages.MONGO_CONNECTION_INTERNALS};

	  /// <summary>
	  /// One empty array shared by all non-Java defaults for both package lists.
	  /// </summary>
	  private static readonly string[] ZERO_ELEMENT_LIST = new string[0];

	  private static readonly string[] INCLUDE_PACKAGES_LIST = new string[]{ CallGraphPackages.JERSEY_PACKAGE_PREFIX, CallGraphPackages.OPEN_EJB, CallGraphPackages.CASSANDRA_PACKAGE_PREFIX, CallGraphPackages.KAFKA_PACKAGE_PREFIX, CallGraphPackages.APACHE_HTTP_PACKAGE_PREFIX, CallGraphPackages.NING_ASYNC_HTTP_CLIENT_PACKAGE_PREFIX, CallGraphPackages.APACHE_CAMEL_EXAMPLES, CallGraphPackages.APACHE_CAMEL_SEDA_INTERNALS, CallGraphPackages.MULE_ESB_INTERNALS, CallGraphPackages.JBOSS_ESB_INTERNALS, CallGraphPackages.SPRING_INTEGRATION_INTERNALS, CallGraphPackages.WMQ_PACKAGE_PREFIX, CallGraphPackages.ActiveMQ_PACKAGE_PREFIX, CallGraphPackages.IBM_BPM_PACKAGE_PREFIX, CallGraphPackages.IBM_BPE_PACKAGE_PREFIX, CallGraphPackages.IBM_WS_PACKAGE_PREFIX};

	  public CallGraphConfiguration()
	  {
	  }

	  /// <summary>
	  /// Sets only the sampling rate and the two package arrays; the JDBC minimum duration, rawSQL
	  /// and hotspotsEnabled keep their defaults of 0 and false. A null array argument is stored as
	  /// null rather than as an empty array.
	  /// </summary>
	  public CallGraphConfiguration(int samplingRateInMilliSeconds, string[] excludedPackages, string[] includedPackages)
	  {
		this.samplingRateInMilliSeconds = samplingRateInMilliSeconds;
		this.excludedPackages = excludedPackages == null ? null : ArrayUtils.copyOf(excludedPackages, excludedPackages.Length);
		this.includedPackages = includedPackages == null ? null : ArrayUtils.copyOf(includedPackages, includedPackages.Length);
	  }

	  public static CallGraphConfiguration getJavaAgentDefaultValue()
	  {
		return getDefaultValueInternal(EXCLUDE_PACKAGES_LIST, INCLUDE_PACKAGES_LIST);
	  }

	  /// <summary>
	  /// Each call builds a fresh instance that samples every 10 ms (MIN_SAMPLING_RATE), uses a 10
	  /// ms JDBC minimum and has hotspots off. rawSQL is not set here and stays false.
	  /// </summary>
	  private static CallGraphConfiguration getDefaultValueInternal(string[] excludedPackages, string[] includedPackages)
	  {
		CallGraphConfiguration defaultVal = new CallGraphConfiguration();
		defaultVal.setSamplingRateInMilliSeconds(MIN_SAMPLING_RATE);
		defaultVal.setExcludedPackages(excludedPackages);
		defaultVal.setIncludedPackages(includedPackages);
		defaultVal.setMinDurationForJDBCCallsInMilliSeconds(MIN_DURATION_FOR_JDBC_EXIT_CALLS);
		defaultVal.setHotspotsEnabled(DEFAULT_HOTSPOTS_ENABLED);
		return defaultVal;
	  }

	  /// <summary>
	  /// Gives the same result as the PHP, Node.js, Python and Ruby defaults: empty exclude and
	  /// include lists.
	  /// </summary>
	  public static CallGraphConfiguration getDotNetAgentDefaultValue()
	  {
		return getDefaultValueInternal(ZERO_ELEMENT_LIST, ZERO_ELEMENT_LIST);
	  }

	  public static CallGraphConfiguration getPhpAgentDefaultValue()
	  {
		return getDefaultValueInternal(ZERO_ELEMENT_LIST, ZERO_ELEMENT_LIST);
	  }

	  public static CallGraphConfiguration getNodeJSAgentDefaultValue()
	  {
		return getDefaultValueInternal(ZERO_ELEMENT_LIST, ZERO_ELEMENT_LIST);
	  }
	  
	  public static CallGraphConfiguration getPythonAgentDefaultValue()
	  {
		return getDefaultValueInternal(ZERO_ELEMENT_LIST, ZERO_ELEMENT_LIST);
	  }
	  
	  public static CallGraphConfiguration getRubyAgentDefaultValue()
	  {
		return getDefaultValueInternal(ZERO_ELEMENT_LIST, ZERO_ELEMENT_LIST);
	  }

	  public virtual bool isRawSQL()
	  {
		return rawSQL;
	  }

	  public virtual void setRawSQL(bool rawSQL)
	  {
		this.rawSQL = rawSQL;
	  }

	  public virtual int getSamplingRateInMilliSeconds()
	  {
		return samplingRateInMilliSeconds;
	  }

	  /// <summary>
	  /// Stores the value as given; the MIN_SAMPLING_RATE to MAX_SAMPLING_RATE range of 10 to 60000
	  /// ms is not applied here.
	  /// </summary>
	  public virtual void setSamplingRateInMilliSeconds(int samplingRateInMilliSeconds)
	  {
		this.samplingRateInMilliSeconds = samplingRateInMilliSeconds;
	  }

	  /// <summary>
	  /// Returns the stored array reference, so any change a caller makes to its elements shows up
	  /// in this object.
	  /// </summary>
	  public virtual string[] getExcludedPackages()
	  {
		return this.excludedPackages;
	  }

	  /// <summary>
	  /// Null clears the list; otherwise the array goes through ArrayUtils.copyOf with its full
	  /// length.
	  /// </summary>
	  public virtual void setExcludedPackages(string[] excludedPackages)
	  {
		this.excludedPackages = excludedPackages == null ? null : ArrayUtils.copyOf(excludedPackages, excludedPackages.Length);
	  }

	  public virtual string[] getIncludedPackages()
	  {
		return this.includedPackages;
	  }

	  public virtual void setIncludedPackages(string[] includedPackages)
	  {
		this.includedPackages = includedPackages == null ? null : ArrayUtils.copyOf(includedPackages, includedPackages.Length);
	  }

	  public virtual int getMinDurationForJDBCCallsInMilliSeconds()
	  {
		return minDurationForJDBCCallsInMilliSeconds;
	  }

	  public virtual void setMinDurationForJDBCCallsInMilliSeconds(int minDurationForJDBCCallsInMilliSeconds)
	  {
		this.minDurationForJDBCCallsInMilliSeconds = minDurationForJDBCCallsInMilliSeconds;
	  }

	  public virtual bool isHotspotsEnabled()
	  {
		return hotspotsEnabled;
	  }

	  public virtual void setHotspotsEnabled(bool hotspotsEnabled)
	  {
		this.hotspotsEnabled = hotspotsEnabled;
	  }

	  public override string ToString()
	  {
		// The package arrays are formatted by CollectionHelper.arrayToString; the other fields
		// print with default string conversion.
		return "CallGraphConfiguration [" + "samplingRateInMilliSeconds=" + samplingRateInMilliSeconds + ", excludedPackages=" + CollectionHelper.arrayToString(excludedPackages) + ", includedPackages=" + CollectionHelper.arrayToString(includedPackages) + ", " + "minDurationForJDBCCallsInMilliSeconds=" + minDurationForJDBCCallsInMilliSeconds + ", " + "rawSQL=" + rawSQL + ", hotspotsEnabled=" + hotspotsEnabled + "]";
	  }

	}
}
