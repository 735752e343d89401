/*
 * Holds the settings shared by every component of one application: the default SLA, the default
 * business and background transaction settings, per-language call graph and error settings,
 * snapshot timing, business transaction cleanup and retention limits, and several flags. Every
 * setter stores its argument unchanged and every getter returns the stored value, with no
 * validation, no cross-field logic and no required call order. Fields without an initializer start
 * at the CLR defaults, which are 0, false or null. Only the three business transaction cleanup and
 * retention integers get explicit starting values, and only the two millisecond timestamps are
 * marked as non-serialized.
 */
using System;
using System.Linq;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.controller.api.dto {
	/// <summary>
	/// Provides common application configuration details for all components of a application.
	/// 
	/// </summary>
	public class ApplicationConfiguration:APersistentObject {
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Stays null until a caller sets it. The class never builds a fallback SLA.
		/// </summary>
		private SLA defaultBusinessTransactionSLA;

		/// <summary>
		/// Has no initializer, so it reads 0 until set. Its setter takes any int, including
		/// negative values.
		/// </summary>
		private int snapshotQuietTimePostSLAFailureInMinutes;

		/// <summary>
		/// Starts at 0 as well. Nothing here checks it against the quiet time above.
		/// </summary>
		private int snapshotEvaluationIntervalInMinutes;

		/// <summary>
		/// Regular and background transactions keep separate references. Setting one leaves the
		/// other as it was, and both start as null.
		/// </summary>
		private BusinessTransactionConfiguration defaultTransactionConfiguration;
		
		private BusinessTransactionConfiguration defaultBackgroundTransactionConfiguration;


		/// <summary>
		/// Holds the general call graph settings. The five language-specific fields below are
		/// independent references, and each one is null until its own setter runs.
		/// </summary>
		private CallGraphConfiguration callGraphConfiguration;

		private CallGraphConfiguration dotNetCallGraphConfiguration;

		private CallGraphConfiguration phpCallGraphConfiguration;

		private CallGraphConfiguration nodeJsCallGraphConfiguration;

		private CallGraphConfiguration pythonCallGraphConfiguration;

		private CallGraphConfiguration rubyCallGraphConfiguration;

		/// <summary>
		/// The NonSerialized attribute tells serializers that honor it to skip this field. After
		/// such a round trip it reads back as 0, not as the value that was written.
		/// </summary>
		[NonSerialized]
		private long lastModificationTimestamp ;

		/// <summary>
		/// The seven error settings fields each have their own type and setter. Assigning one never
		/// fills or clears another.
		/// </summary>
		private ErrorConfiguration errorConfig;

		private DotNetErrorConfiguration dotNetErrorConfig;

		private PhpErrorConfiguration phpErrorConfiguration;

		private WebserverErrorConfiguration webserverErrorConfiguration;

		private NodeJsErrorConfiguration nodeJsErrorConfiguration;

		private PythonErrorConfiguration pythonErrorConfiguration;

		private RubyErrorConfiguration rubyErrorConfiguration;

		/// <summary>
		/// The type is nullable, so an unset level is null and stays distinct from every member of
		/// the enum.
		/// </summary>
		private InstrumentationLevel? instrumentationLevel;

		/// <summary>
		/// Starts as false, so rule processing is off until setRuleProcessingEnabled(true) is
		/// called.
		/// </summary>
		private bool ruleProcessingEnabled;

		/// <summary>
		/// Defaults to 15 minutes for each new instance.
		/// </summary>
		private int btCleanupTimeframeInMinutes = 15;

		/// <summary>
		/// Defaults to a threshold of 1 call.
		/// </summary>
		private int btCleanupCallCountThreshold = 1;

		private StallConfiguration stallConfig;

		private EUMConfiguration eumConfiguration;

		private NameValuePair[] properties; //Key-value properties specific to application

		private bool asyncActivitySupported;

		private bool btDiscoveryLocked;

		/// <summary>
		/// Starts as false. Only its own setter changes it, and it has no link to the per-language
		/// settings.
		/// </summary>
		private bool allAgentsDisabled;

		/// <summary>
		/// Takes its starting value from ApplicationManagerConstants when the object is created.
		/// Changing that constant later has no effect on objects that already exist.
		/// </summary>
		private int btRetentionPeriodInHours = ApplicationManagerConstants.DEFAULT_BUSINESS_TRANSACTION_RETENTION_PERIOD_IN_HOURS;

		/// <summary>
		/// Like lastModificationTimestamp, it is skipped by serializers that honor NonSerialized
		/// and comes back as 0.
		/// </summary>
		[NonSerialized]
		private long dataGathererConfigTimestampMillis ;

		/// <summary>
		/// The constructor is empty, so a new instance gets all its state from the field
		/// initializers above.
		/// </summary>
		public ApplicationConfiguration() {
		}

		public virtual int getSnapshotQuietTimePostSLAFailureInMinutes() {
			return snapshotQuietTimePostSLAFailureInMinutes;
		}

		public virtual void setSnapshotQuietTimePostSLAFailureInMinutes(int snapshotQuietTimePostSLAFailureInMinutes) {
			this.snapshotQuietTimePostSLAFailureInMinutes = snapshotQuietTimePostSLAFailureInMinutes;
		}

		public virtual int getSnapshotEvaluationIntervalInMinutes() {
			return snapshotEvaluationIntervalInMinutes;
		}

		public virtual void setSnapshotEvaluationIntervalInMinutes(int snapshotEvaluationIntervalInMinutes) {
			this.snapshotEvaluationIntervalInMinutes = snapshotEvaluationIntervalInMinutes;
		}

        public virtual SLA getDefaultBusinessTransactionSLA() {
            return defaultBusinessTransactionSLA;
        }

        public virtual void setDefaultBusinessTransactionSLA(SLA defaultBusinessTransactionSLA) {
            this.defaultBusinessTransactionSLA = defaultBusinessTransactionSLA;
        }

		public virtual ErrorConfiguration getErrorConfig() {
			return errorConfig;
		}

		public virtual void setErrorConfig(ErrorConfiguration errorConfig) {
			this.errorConfig = errorConfig;
		}

		public virtual DotNetErrorConfiguration getDotNetErrorConfig() {
			return dotNetErrorConfig;
		}

		public virtual void setDotNetErrorConfig(DotNetErrorConfiguration dotNetErrorConfig) {
			this.dotNetErrorConfig = dotNetErrorConfig;
		}

		public virtual CallGraphConfiguration getCallGraphConfiguration() {
			return callGraphConfiguration;
		}

		public virtual void setCallGraphConfiguration(CallGraphConfiguration callGraphConfiguration) {
			this.callGraphConfiguration = callGraphConfiguration;
		}

		/// <summary>
		/// If set, takes over the full threadCallGraph settings for .net BTs.
		/// Otherwise the default (1-level) applies
		/// 
		/// 
		/// </summary>
		/// <returns> getDotNetCallGraphConfiguration </returns>
		public virtual CallGraphConfiguration getDotNetCallGraphConfiguration() {
			return dotNetCallGraphConfiguration;
		}

		public virtual void setDotNetCallGraphConfiguration(CallGraphConfiguration dotNetCallGraphConfiguration) {
			this.dotNetCallGraphConfiguration = dotNetCallGraphConfiguration;
		}

        /// <summary>
        /// Returns null when no level has been set. Callers must check HasValue before using the
        /// value.
        /// </summary>
        public virtual InstrumentationLevel? getInstrumentationLevel() {
			return instrumentationLevel;
		}

		public virtual void setInstrumentationLevel(InstrumentationLevel? instrumentationLevel) {
			this.instrumentationLevel = instrumentationLevel;
		}

		/// <returns> the last update timestamp </returns>
		public virtual long getLastModificationTimestamp() {
			// Returns the in-memory value only. The field is NonSerialized, so a deserialized copy
			// reports 0.
			return lastModificationTimestamp;
		}

		public virtual void setLastModificationTimestamp(long lastModificationTimestamp) {
			this.lastModificationTimestamp = lastModificationTimestamp;
		}

		public virtual void setRuleProcessingEnabled(bool ruleProcessingEnabled) {
			this.ruleProcessingEnabled = ruleProcessingEnabled;
		}

		public virtual bool isRuleProcessingEnabled() {
			return ruleProcessingEnabled;
		}

		public virtual BusinessTransactionConfiguration getDefaultTransactionConfiguration() {
			return defaultTransactionConfiguration;
		}

		public virtual void setDefaultTransactionConfiguration(BusinessTransactionConfiguration defaultTransactionConfiguration) {
			this.defaultTransactionConfiguration = defaultTransactionConfiguration;
		}

		public virtual BusinessTransactionConfiguration getDefaultBackgroundTransactionConfiguration() {
			return defaultBackgroundTransactionConfiguration;
		}

		public virtual void setDefaultBackgroundTransactionConfiguration(BusinessTransactionConfiguration defaultBackgroundTransactionConfiguration) {
			this.defaultBackgroundTransactionConfiguration = defaultBackgroundTransactionConfiguration;
		}

		[Obsolete]
		public virtual void setStallConfig(StallConfiguration stallConfiguration) {
			this.stallConfig = stallConfiguration;
		}

		[Obsolete]
		public virtual StallConfiguration getStallConfig() {
			return stallConfig;
		}

		public virtual EUMConfiguration getEumConfiguration() {
			return eumConfiguration;
		}

		public virtual void setEumConfiguration(EUMConfiguration eumConfiguration) {
			this.eumConfiguration = eumConfiguration;
		}

		public virtual CallGraphConfiguration getPhpCallGraphConfiguration() {
			return phpCallGraphConfiguration;
		}

		public virtual void setPhpCallGraphConfiguration(CallGraphConfiguration phpCallGraphConfiguration) {
			this.phpCallGraphConfiguration = phpCallGraphConfiguration;
		}

		public virtual PhpErrorConfiguration getPhpErrorConfiguration() {
			return phpErrorConfiguration;
		}

		public virtual void setPhpErrorConfiguration(PhpErrorConfiguration phpErrorConfiguration) {
			this.phpErrorConfiguration = phpErrorConfiguration;
		}

	    public virtual WebserverErrorConfiguration getWebserverErrorConfiguration()
	    {
	        return webserverErrorConfiguration;
	    }

	    public virtual void setWebserverErrorConfiguration(WebserverErrorConfiguration webserverErrorConfiguration)
	    {
	        this.webserverErrorConfiguration = webserverErrorConfiguration;
	    }

        public virtual CallGraphConfiguration getNodeJsCallGraphConfiguration() {
			return nodeJsCallGraphConfiguration;
		}

		public virtual void setNodeJsCallGraphConfiguration(CallGraphConfiguration nodeJsCallGraphConfiguration) {
			this.nodeJsCallGraphConfiguration = nodeJsCallGraphConfiguration;
		}

		public virtual NodeJsErrorConfiguration getNodeJsErrorConfiguration() {
			return nodeJsErrorConfiguration;
		}

		public virtual void setNodeJsErrorConfiguration(NodeJsErrorConfiguration nodeJsErrorConfiguration) {
			this.nodeJsErrorConfiguration = nodeJsErrorConfiguration;
		}

        public virtual CallGraphConfiguration getPythonCallGraphConfiguration()
		{
				return pythonCallGraphConfiguration;
		}

		public virtual void setPythonCallGraphConfiguration(CallGraphConfiguration pythonCallGraphConfiguration)
		{
				this.pythonCallGraphConfiguration = pythonCallGraphConfiguration;
		}

		public virtual CallGraphConfiguration getRubyCallGraphConfiguration()
	    {
	        return rubyCallGraphConfiguration;
		}

	    public virtual void setRubyCallGraphConfiguration(CallGraphConfiguration rubyCallGraphConfiguration)
	    {
	        this.rubyCallGraphConfiguration = rubyCallGraphConfiguration;
		}

		 public virtual PythonErrorConfiguration getPythonErrorConfiguration()
	            {
	            	return pythonErrorConfiguration;
	            }
	        
	            public virtual void setPythonErrorConfiguration(PythonErrorConfiguration pythonErrorConfiguration)
	            {
	            	this.pythonErrorConfiguration = pythonErrorConfiguration;
	            }
		
		public virtual RubyErrorConfiguration getRubyErrorConfiguration()
        {
						return rubyErrorConfiguration;
        }

		public virtual void setRubyErrorConfiguration(RubyErrorConfiguration rubyErrorConfiguration)
        {
						this.rubyErrorConfiguration = rubyErrorConfiguration;
        }
		
		/// <summary>
		/// Indicates the timestamp when the data gatherer configuration was last updated.
		/// 
		/// 
		/// </summary>
		/// <returns> timestamp </returns>
		public virtual long getDataGathererConfigTimestampMillis() {
			// Reports 0 until the setter runs. It is NonSerialized, so a deserialized copy also
			// reports 0.
			return dataGathererConfigTimestampMillis;
		}

		public virtual void setDataGathererConfigTimestampMillis(long dataGathererConfigTimestampMillis) {
			this.dataGathererConfigTimestampMillis = dataGathererConfigTimestampMillis;
		}

		/// <summary>
		/// Gets whether BT discovery is locked due to BT count exceeding the configured limit.
		/// 
		/// @since 4.0.6.0
		/// 
		/// </summary>
		/// <returns> true if BT discovery is locked. </returns>
		public virtual bool isBtDiscoveryLocked() {
			// Reads only the stored flag. It does not count business transactions or compare any
			// count against a limit.
			return btDiscoveryLocked;
		}

		/// <summary>
		/// Sets whether BT discovery is locked due to BT count exceeding the configured limit.
		/// 
		/// @since 4.0.6.0
		/// 
		/// </summary>
		/// <param name="btDiscoveryLocked"> Whether BT discovery is locked. </param>
		public virtual void setBtDiscoveryLocked(bool btDiscoveryLocked) {
			this.btDiscoveryLocked = btDiscoveryLocked;
		}

		/// <returns> the BT Cleanup timeframe </returns>
		public virtual int getBtCleanupTimeframeInMinutes() {
			return btCleanupTimeframeInMinutes;
		}

		/// <summary>
		/// No range check is made, so 0 or negative minutes are stored as given.
		/// </summary>
		public virtual void setBtCleanupTimeframeInMinutes(int btCleanupTimeframeInMinutes) {
			this.btCleanupTimeframeInMinutes = btCleanupTimeframeInMinutes;
		}

		/// <returns> the BT Cleanup Call Count </returns>
		public virtual int getBtCleanupCallCountThreshold() {
			return btCleanupCallCountThreshold;
		}

		public virtual void setBtCleanupCallCountThreshold(int btCleanupCallCountThreshold) {
			// Any int is accepted here too. The starting value of 1 applies only until this setter
			// is called.
			this.btCleanupCallCountThreshold = btCleanupCallCountThreshold;
		}

		/// <returns> the BT Retention Period in hours </returns>
		public virtual int getBtRetentionPeriodInHours() {
			return btRetentionPeriodInHours;
		}

		/// <summary>
		/// Replaces the starting value taken from ApplicationManagerConstants. Values are not
		/// bounded.
		/// </summary>
		public virtual void setBtRetentionPeriodInHours(int btRetentionPeriodInHours) {
			this.btRetentionPeriodInHours = btRetentionPeriodInHours;
		}

		/// <returns> the application properties that were set from command line
		/// @since 4.1.3.0 </returns>
		public virtual NameValuePair[] getProperties() {
			// Returns the same array instance that was stored, not a copy. Changing its elements
			// changes this object's properties.
			return properties;
		}

		public virtual void setProperties(NameValuePair[] properties) {
			// Stores the caller's array reference, and null is accepted. Later edits the caller
			// makes to that array show up here.
			this.properties = properties;
		}

		public virtual bool isAsyncActivitySupported() {
			// Starts as false, and only this setter's argument changes it.
			return asyncActivitySupported;
		}

		public virtual void setAsyncActivitySupported(bool asyncActivitySupported) {
			this.asyncActivitySupported = asyncActivitySupported;
		}

		public virtual bool isAllAgentsDisabled() {
			return allAgentsDisabled;
		}

		public virtual void setAllAgentsDisabled(bool allAgentsDisabled) {
			// Stores the flag only. Nothing in this class acts on agents when it changes.
			this.allAgentsDisabled = allAgentsDisabled;
		}
	}
} // namespace com.alvirel.ee.controller.api.dto
