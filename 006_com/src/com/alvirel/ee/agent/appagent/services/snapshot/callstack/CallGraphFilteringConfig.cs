using System;
using com.alvirel.ee.agent.util.log4j;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	/// <summary>
	/// Configuration to determine whether the call needs to be included in the call
	/// graph or not. Allows control over what part of the call stack gets collected for
	/// view and what is ignored.
	/// </summary>
	public class CallGraphFilteringConfig
	{
		/// <summary>
		/// log channel
		/// </summary>
		private static readonly Logger log = Logger.getLogger(LogContext.SNAPSHOT_SERVICE + ".CallGraphFilteringConfig");

		public static readonly string EMPTY_STRING = "";
		private readonly string logsDir;
		/// <summary>
		/// Default min_duration_for_jdbc_calls set up
		/// </summary>
		private const int DEFAULT_MIN_DURATION_FOR_JDBC_CAL = 10;
		/// <summary>
		/// default sampling frequency
		/// </summary>
		private static readonly long DEFAULT_SAMPLING_FREQ = 1;
		/// <summary>
		/// default sampling frequency when we see a slow transaction
		/// This is to provide more precise information for the case when we detect
		/// that the transaction is slow.
		/// </summary>
		private static readonly int DEFAULT_SLOW_TRANSACTION_SAMPLING_FREQ = 50; // 50ms
		private static readonly int DEFAULT_HOTSPOT_SAMPLING_FREQ = 10; // 10ms
		private static readonly int DEFAULT_SLA_QUIET_TIME = 30; // 30s
		private com.alvirel.ee.util.spi.AtomicInteger samplingFreq;
		/// <summary>
		/// The sampling rate used to take snapshot for slow requests
		/// </summary>
		private com.alvirel.ee.util.spi.AtomicInteger hotspotSamplingFreq;
		private com.alvirel.ee.util.spi.AtomicBoolean showRawSQL;
		private static readonly bool debugFiltering = false;
		/// <summary>
		/// One empty array is shared by every list that has no entries, and reads never modify it.
		/// </summary>
		private static string[] ZERO_LENGTH_ARY = {};
		/// <summary>
		/// Each list is replaced as a whole array rather than edited in place, so a reader sees
		/// either the old list or the new one.
		/// </summary>
		private volatile string[] excludePrefixes;
		private volatile string[] localExcludePrefixes;
		private volatile string[] alwaysShowPrefixes;
		private volatile string[] localAlwaysShowPrefixes;

		/// <summary>
		/// threshold to consider a jdbc call as an expensive call </summary>
		private volatile int minDurationForJDBCCalls;
		private volatile bool monitoredAppIsController;

		private com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.HTTPRequestDataGathererConfig.Builder requestDataGathererConfig;

		/// <summary>
		/// Creates a new call graph filtering config object.
		/// </summary>
		/// <param name="logsDir">
		///            the dir to be used for taking snapshot </param>
		public CallGraphFilteringConfig(string logsDir, int overRideSamplingFreq)
		{
			this.requestDataGathererConfig = new HTTPRequestDataGathererConfig.Builder();
			this.requestDataGathererConfig.samplingFreq = new com.alvirel.ee.util.csspecific.atomic.AtomicInteger();
			// The hotspot interval starts at the slow-transaction default of 50, not at the
			// hotspot default of 10. That 10 is only a lower bound, applied in
			// setHotspotSamplingFrequency.
			this.hotspotSamplingFreq = new com.alvirel.ee.util.csspecific.atomic.AtomicInteger(DEFAULT_SLOW_TRANSACTION_SAMPLING_FREQ);
			this.samplingFreq = new com.alvirel.ee.util.csspecific.atomic.AtomicInteger();
			this.requestDataGathererConfig.slaSyncDelay = new com.alvirel.ee.util.csspecific.atomic.AtomicInteger();
			this.showRawSQL = new com.alvirel.ee.util.csspecific.atomic.AtomicBoolean();

			this.excludePrefixes = ZERO_LENGTH_ARY;
			this.localExcludePrefixes = ZERO_LENGTH_ARY;
			this.alwaysShowPrefixes = ZERO_LENGTH_ARY;
			this.localAlwaysShowPrefixes = ZERO_LENGTH_ARY;
			// The stall detector interval starts at 10. The override starts at
			// overRideSamplingFreq, and any value of zero or less counts as not set.
			this.samplingFreq.set(DEFAULT_HOTSPOT_SAMPLING_FREQ);
			this.requestDataGathererConfig.slaSyncDelay.set(DEFAULT_SLA_QUIET_TIME);
			this.requestDataGathererConfig.samplingFreq.set(overRideSamplingFreq); //this will be set if override_sampling_freq instrumentation point is called....
			this.logsDir = logsDir;
			// The monitored app is treated as the controller only when this system property
			// exists. That choice switches isAgentClass to the stack walk.
			this.monitoredAppIsController = !(com.alvirel.ee.util.system.SystemUtil.getProperty("com.alvirel.analytics.placeholder.sink.id") == null);
		}

		public virtual void setSamplingInterval(int samplingFreq)
		{
			// The interval is only written, and a line logged, when it really changes, so repeated
			// identical settings stay quiet.
			if (samplingFreq != this.samplingFreq.get())
			{
				log.info("Changing stall detector sampling interval from " + this.samplingFreq.get() + " to " + samplingFreq);
				this.samplingFreq.set(samplingFreq);
			}
		}

		/// <returns> whether override_sampling_interval instrumentation piont is called or not..... </returns>
		public virtual bool isOverrideSamplingFreqNOTSetExplicitly()
		{
			// Zero is also what setOverrideSamplingRate stores for an empty or unparsable rate, so
			// turning the override off and never setting it look the same here.
			return requestDataGathererConfig.samplingFreq.get() <= 0;
		}

		/// <returns> the sampling interval that should be used by the stall detector </returns>
		public virtual int getSamplingInterval(bool slowInflightRequest)
		{
			// A slow in-flight request always uses the hotspot interval, even when an override
			// rate is set.
			if (slowInflightRequest)
			{
				return hotspotSamplingFreq.get();
			}
			// An override of zero or less means none is set, and the stall detector then falls
			// back to samplingFreq.
			if (isOverrideSamplingFreqNOTSetExplicitly())
			{
				return samplingFreq.get();
			}
			else
			{
				return requestDataGathererConfig.samplingFreq.get();
			}
		}
		/// <summary>
		/// called to set the global (transction independent) sampling rate override.
		/// to turn off the sampling of this type you can set <code>rate</code> to 0
		/// </summary>
		/// <param name="rate"> must be an integer </param>
		public virtual void setOverrideSamplingRate(string rate)
		{
			// An empty rate turns the override off by storing 0. The message is written at info
			// level but only when debug is enabled.
			if (com.alvirel.ee.util.stringop.StringUtil.isEmpty(rate))
			{
				this.requestDataGathererConfig.samplingFreq.set(0);
				if (log.isDebugEnabled())
				{
					log.info("Turning off snapshotting for requests due to controller config/system configuration");
				}
				return;
			}
			// Text that does not parse becomes 0, which turns the override off exactly as an empty
			// value does.
			this.requestDataGathererConfig.samplingFreq.set(com.alvirel.ee.util.stringop.StringUtil.parseInt(rate, 0));
			if (log.isDebugEnabled())
			{
				log.debug("Changed value of override sampling value (in msec) to " + this.requestDataGathererConfig.samplingFreq.get());
			}
		}

		/// <summary>
		/// gets the sampling rate for data collection and hotspotting.
		/// </summary>
		/// <returns> value of the sampling rate. </returns>
		public virtual int getHotspotSamplingFrequency()
		{
			return this.hotspotSamplingFreq.get();
		}

		/// <summary>
		/// sets the sampling rate for data collection and hotspotting.
		/// </summary>
		/// <param name="hotspotSamplingFrequency">
		///            sampling rate for data collection and hotspotting </param>
		public virtual void setHotspotSamplingFrequency(string hotspotSamplingFrequency)
		{
			int samplingFreq;
			// Unparsable text falls back to the slow-transaction default of 50. Any result under
			// 10 is raised to 10, so "3" becomes 10.
			if ((samplingFreq = com.alvirel.ee.util.stringop.StringUtil.parseInt(hotspotSamplingFrequency, DEFAULT_SLOW_TRANSACTION_SAMPLING_FREQ)) < DEFAULT_HOTSPOT_SAMPLING_FREQ)
			{
				samplingFreq = DEFAULT_HOTSPOT_SAMPLING_FREQ; // some sanity check
			}
			this.hotspotSamplingFreq.set(samplingFreq);
		}

		/// <summary>
		/// gets the quiet time in seconds for SLA data syncing.
		/// </summary>
		/// <returns> value of quiet time. </returns>
		public virtual int getSlaQuietTime()
		{
			return this.requestDataGathererConfig.slaSyncDelay.get();
		}

		/// <summary>
		/// sets the quiet time in seconds for SLA data syncing. </summary>
		/// <param name="slaQuietTime">
		///            quiet time in seconds. </param>
		public virtual void setSlaQuietTime(int slaQuietTime)
		{
			this.requestDataGathererConfig.slaSyncDelay.set(slaQuietTime);
		}

		public virtual bool getShowRawSQL()
		{
			return showRawSQL.get();
		}

		public virtual void setShowRawSQL(bool showRawSQL)
		{
			this.showRawSQL.set(showRawSQL);
		}

		/// <summary>
		/// resetting the configuration would cause percentage calculation to be lost
		/// resetExcludeConfiguration must be called after resetAlwaysShowPackages
		/// </summary>
		/// <param name="excludePrefixes">
		///            the list of package strings. </param>
		public virtual void resetExcludeConfiguration(string[] excludePrefixes)
		{
			// Null or empty input gives the shared empty array, so every class passes this check.
			this.excludePrefixes = this.Arrays(excludePrefixes);
			log.info("Updated list of packages to exclude " + com.alvirel.ee.util.collections.CollectionUtil.join<string>(this.excludePrefixes));
		}


		/// <summary>
		/// resetting the configuration would cause percentage calculation to be lost
		/// </summary>
		/// <param name="alwaysShowPrefixes">
		///            the list of package strings. </param>
		public virtual void resetAlwaysShowPackages(string[] alwaysShowPrefixes)
		{
			this.alwaysShowPrefixes = this.Arrays(alwaysShowPrefixes);
			log.info("Updated list of packages to always show " + com.alvirel.ee.util.collections.CollectionUtil.join<string>(this.alwaysShowPrefixes));
		}

		/// <summary>
		/// toArray of the packages </summary>
		/// <param name="strings">
		///            </param>
		/// <returns> </returns>
		private string[] Arrays(string[] strings)
		{
			if (strings == null)
			{
				return ZERO_LENGTH_ARY;
			}
			else if (strings.Length == 0)
			{
				return ZERO_LENGTH_ARY;
			}
			string[] tmp = new string[strings.Length];
			string @string;
			for (int i = 0; i < strings.Length; i++)
			{
				@string = strings[i];
				try
				{
					// Takes the text before the first separator, then drops everything up to the
					// last separator inside that piece (line 241). If the separator is absent,
					// IndexOf returns -1 and Substring throws, so the entry is logged and its slot
					// stays null.
					string prefix = @string.Substring(0, @string.IndexOf(CallGraphPackages.SEPARATOR));
					// When the piece holds no separator, IndexOf gives -1 and +1 makes it 0, so
					// the whole piece is kept.
					prefix = prefix.Substring(prefix.IndexOf(CallGraphPackages.SEPARATOR)+1);
					if (log.isDebugEnabled())
					{
						log.debug("Common method " + prefix);
					}
					prefix = com.alvirel.ee.util.stringop.StringUtil.trim(prefix);
					// A trailing package separator makes the prefix match only whole package
					// segments, so a prefix ending in "foo." does not match a class under
					// "foobar".
					if (!prefix.EndsWith(com.alvirel.ee.util.stringop.StringUtil.PACKAGE_SEPARATOR))
					{
						prefix = prefix + com.alvirel.ee.util.stringop.StringUtil.PACKAGE_SEPARATOR;
					}
					tmp[i] = prefix;
				}
				catch (Exception t)
				{
					log.warn("Unable to parse always show package string " + @string, t);
				}
			}
			// Slots whose entry failed to parse remain null in the returned array; the scans skip
			// them.
			return tmp;
		}

		/// <summary>
		/// resetting the configuration would cause percentage calculation to be lost
		/// </summary>
		/// <param name="excludePrefixes">
		///            the list of package strings. </param>
		public virtual void resetLocalExcludeConfiguration(string excludePrefixes)
		{
			// The local lists are read from one delimited string, whereas the global lists are
			// parsed from per-entry package strings in Arrays.
			this.localExcludePrefixes = this.splitPackages(excludePrefixes);
			log.info("Updated list of packages to exclude " + com.alvirel.ee.util.collections.CollectionUtil.join<string>(this.localExcludePrefixes));
		}

		/// <summary>
		/// resetting the configuration would cause percentage calculation to be lost
		/// </summary>
		/// <param name="alwaysShowPrefixes">
		///            the list of package strings. </param>
		public virtual void resetAlwaysShowConfiguration(string alwaysShowPrefixes)
		{
			this.localAlwaysShowPrefixes = this.splitPackages(alwaysShowPrefixes);
			log.info("Updated list of packages to always show " + com.alvirel.ee.util.collections.CollectionUtil.join<string>(this.localAlwaysShowPrefixes));
		}

		/// <summary>
		/// toArray of the packages </summary>
		/// <param name="strings">
		///            </param>
		/// <returns> </returns>
		private string[] splitPackages(string strings)
		{
			if (com.alvirel.ee.util.stringop.StringUtil.isEmpty(strings))
			{
				return ZERO_LENGTH_ARY;
			}
			// Entries are trimmed one by one, so spaces around the delimiters are ignored. An
			// empty piece becomes the bare package separator.
			string[] parts = com.alvirel.ee.util.stringop.StringUtil.split(strings);
			string[] tmp = new string[parts.Length];
			string @string;
			for (int i = 0; i < parts.Length; i++)
			{
				@string = com.alvirel.ee.util.stringop.StringUtil.trim(parts[i]);
				// Same whole-segment rule as in Arrays: a separator is appended unless one is
				// already there.
				if (!@string.EndsWith(com.alvirel.ee.util.stringop.StringUtil.PACKAGE_SEPARATOR))
				{
					@string = @string + com.alvirel.ee.util.stringop.StringUtil.PACKAGE_SEPARATOR;
				}
				tmp[i] = @string;
			}
			return tmp;
		}

		/// <summary>
		/// Returns whether the class and method are to be included in the call graph.
		/// For the configured classes only the configured methods are included.
		/// </summary>
		/// <param name="className">
		///            class name. </param>
		/// <param name="methodName">
		///            method name </param>
		/// <returns> true if the class and method are to be included, false
		///         otherwise. </returns>
		public virtual bool includeClassAndMethod(string className, string methodName)
		{
			// Only classes listed in FILTERED_METHOD_CLASSES are limited to ALLOWED_METHODS. Every
			// other class is always included.
			if (CallGraphConstants.FILTERED_METHOD_CLASSES.Contains(className) && !CallGraphConstants.ALLOWED_METHODS.Contains(methodName))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Called to check if we need to always exclude this package from the call graph.
		/// </summary>
		/// <param name="className"> the full classname. </param>
		/// <returns> true if the package string this classname matches against exclude
		///         list. </returns>
		public virtual bool excludeClass(string className)
		{
			if (debugFiltering && log.isTraceEnabled())
			{
				log.trace("Checking exclude packages for class " + className);
			}

			string pkgString;
			// Global excludes are checked before local ones. Either list matching is enough to
			// exclude the class.
			for (int i = 0, le = this.excludePrefixes.Length; i < le; i++)
			{
				pkgString = this.excludePrefixes[i];
				if (pkgString != null && className.StartsWith(pkgString))
				{
					if (debugFiltering && log.isTraceEnabled())
					{
						log.trace("Event filtered due to global config setting in package " + className + " : " + pkgString);
					}
					return true;
				}
			}
			for (int i = 0; i < localExcludePrefixes.Length; i++)
			{
				pkgString = localExcludePrefixes[i];
				if (className.StartsWith(pkgString))
				{
					if (debugFiltering && log.isTraceEnabled())
					{
						log.trace("Event filtered due to local config setting in package " + className + " : " + pkgString);
					}
					return true;
				}
			}
			if (debugFiltering && log.isTraceEnabled())
			{
				log.trace("No exclude package found for class " + className);
			}
			return false;
		}

		/// <summary>
		/// Called to check if some package should be included anyway in snapshot even if was exlcuded due to global config.
		/// "Include takes precedence over exclude";
		/// </summary>
		/// <param name="className"> the full classname. </param>
		/// <returns> true if the package string this classname matches against always show
		///         list. </returns>
		public virtual bool overrideExcludedPackageForClass(string className)
		{
			if (debugFiltering && log.isTraceEnabled())
			{
				log.trace("Checking always show packages for class " + className);
			}
			string pkgString;
			// Global always-show prefixes are checked first, then local ones. A match here lets
			// the caller keep a class that excludeClass would drop.
			for (int i = 0; i < alwaysShowPrefixes.Length; i++)
			{
				pkgString = this.alwaysShowPrefixes[i];
				if (pkgString != null && className.StartsWith(pkgString))
				{
					if (debugFiltering && log.isTraceEnabled())
					{
						log.trace("Package override found for class " + className + " in global always show config : " + pkgString);
					}
					return true;
				}
			}
			for (int i = 0; i < localAlwaysShowPrefixes.Length; i++)
			{
				pkgString = this.localAlwaysShowPrefixes[i];
				if (className.StartsWith(pkgString))
				{
					if (debugFiltering && log.isTraceEnabled())
					{
						log.trace("Package override found for class " + className + " in local always show config : " + pkgString);
					}
					return true;
				}
			}
			if (debugFiltering && log.isTraceEnabled())
			{
				log.trace("No always show package found for class " + className);
			}
			return false;
		}

		/// <summary>
		/// Called to check if this class comes from the agent code.
		/// </summary>
		/// <param name="className"> the class name
		/// </param>
		/// <returns> true if this class is to be considered as a part of the agent else false </returns>
		public virtual bool isAgentClass(string className, ReverseArray<AlviRel.Utils.Wrappers.StackFrameInfo> currentCompleteStack, int currentElementIndex)
		{
			if (monitoredAppIsController)
			{
				return isControllerAgentClass(className, currentCompleteStack, currentElementIndex);
			}
			else
			{
				return isAgentClassByPrefix(className);
			}
		}

		/// <summary>
		/// Called to check if this class matches one of the agent class prefixes.
		/// </summary>
		/// <param name="className">
		///            the class name </param>
		/// <returns> true if this class is to be considered as a part of the agent
		///         else false </returns>
		private bool isAgentClassByPrefix(string className)
		{
			bool included = false;
			for (int i = 0; i < CallGraphConstants.AGENT_CLASS_PREFIXES.Length; i++)
			{
				if (className.StartsWith(CallGraphConstants.AGENT_CLASS_PREFIXES[i]))
				{
					included = true;
					break;
				}
			}
			return included;
		}

		/// <summary>
		/// Determines if a class is an agent class when the monitored application is the controller.
		/// A class under the controller prefix is an agent class if a caller further up the stack
		/// is an agent entry class.
		/// </summary>
		/// <param name="className">
		///            the class to check </param>
		/// <param name="currentCompleteStack">
		///            the stack of call to this method </param>
		/// <param name="currentElementIndex">
		///            the current index into that stack </param>
		/// <returns> true if this class is an agent class false otherwise </returns>
		private bool isControllerAgentClass(string className, ReverseArray<AlviRel.Utils.Wrappers.StackFrameInfo> currentCompleteStack, int currentElementIndex)
		{
			bool agentClass = false;
			// The non-agent check comes first, so a class matching both lists is never an agent
			// class.
			if (isNonAgentClass(className))
			{
				return agentClass;
			}
			if (isAgentEntryClass(className))
			{
				agentClass = true;
				return agentClass;
			}
			// A controller class counts as agent code only when it was reached from an agent entry
			// class. Index 0 has no callers, so the scan is skipped there.
			if (className.StartsWith(CallGraphConstants.CONTROLLER_CLASS_PREFIX) && currentElementIndex > 0 && currentCompleteStack != null)
			{
				// The walk moves toward lower indices of the stack. It stops at the first
				// non-agent caller, which returns false, or at the first agent entry caller, which
				// returns true.
				for (int loopIndex = currentElementIndex - 1; loopIndex >= 0; loopIndex--)
				{
					string callerClassName = currentCompleteStack._get(loopIndex).getClassName();
					if (isNonAgentClass(callerClassName))
					{
						break;
					}
					if (isAgentEntryClass(callerClassName))
					{
						agentClass = true;
						break;
					}
				}
			}
			return agentClass;
		}

		/// <summary>
		/// Returns whether this class matches the agent entry prefix.
		/// </summary>
		/// <param name="className">
		///            the class name </param>
		/// <returns> true if this class is an agent entry class - false otherwise. </returns>
		private bool isAgentEntryClass(string className)
		{
			bool include = className.StartsWith(CallGraphConstants.AGENT_ENTRY_PREFIX);
			return include;
		}

		/// <summary>
		/// Returns whether this class matches one of the prefixes that are never agent classes.
		/// </summary>
		/// <param name="className">
		///            the class name </param>
		/// <returns> true if this class matches - false otherwise. </returns>
		private bool isNonAgentClass(string className)
		{
			bool include = false;
			for (int i = 0; i < CallGraphConstants.NON_AGENT_CLASS_PREFIXES.Length; i++)
			{
				if (className.StartsWith(CallGraphConstants.NON_AGENT_CLASS_PREFIXES[i]))
				{
					include = true;
					break;
				}
			}
			return include;
		}

		/// <returns> the directory where the snapshots are written </returns>
		public virtual string getLogsDir()
		{
			return logsDir;
		}

		/// <param name="minDurationForJDBCCalls">
		///            the minDurationForJDBCCalls to set </param>
		public virtual void setMinDurationForJDBCCalls(int minDurationForJDBCCalls)
		{
			this.minDurationForJDBCCalls = minDurationForJDBCCalls;
		}

		/// <returns> the min_duration_for_jdbc_calls value </returns>
		public virtual int getMinDurationForJDBCCalls()
		{
			return minDurationForJDBCCalls;
		}

		public virtual void setMonitoredAppIsController(bool value)
		{
			this.monitoredAppIsController = value;
		}
	}

}
