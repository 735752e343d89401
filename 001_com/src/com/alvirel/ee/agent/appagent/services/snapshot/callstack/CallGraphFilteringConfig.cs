using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
using System;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    /// <summary>
    /// <para>This class holds the configuration related to CallGraph.</para>
    /// <para>The aspects of call graph that can be configured are:</para>
    /// <para> Granularity, Ignore Packages, Always Show Packages and Quiet time post SLA failure</para>
    /// <para><b>Granularity</b></para>
    /// Sampling frequency refers to wait time between periodic checking of process stack. This
    /// sampling frequncy can have granularity between 10-100 ms (inclusive).
    /// <para><b>Exclude and Always Show</b></para>
    /// <para>A list of packages to be included/excluded in call graph can be requested by user using two flags - </para>
    /// <para>1. &lt;appdagentdir&gt; &lt;appname&gt; &lt;tier&gt; &lt;node&gt; &lt;localhost&gt; &lt;controller_port&gt; &lt;enableSSL&gt; [-ashowingraph com.pkg.1,com.pkg2.*][-dnotshowingraph/excludepackages/ignorepackages = com.pkg3,com.pkg4.*]</para>
    /// <para>ashowingraph/always-show/showalways will have addtional packages that the user wants to ensure it is always seen.</para>
    /// <para>dnotshowingraph/dontshow/excludepackages/ignorepackages will have packages that user wants to ensure they are hidden. By default the agent 
    /// decides these packages based on if they fall in the custom rules in the installer or java agent defaults</para>
    /// </summary>
    public class CallGraphFilteringConfig : Serializable
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.CallGraphFilteringConfig");
        private const long serialVersionUID = 1L;

        private const bool DEV_DEBUG = false;
        private readonly String logsDir;

        public CallGraphFilteringConfig(String logsDir, int overRideSamplingFreq)
        {
            samplingRate.set(DEFAULT_SAMPLING_FREQUENCY);
            slaQuietTime.set(DEFAULT_QUIET_TIME_POST_SLA_FAILURE_IN_MINS);
            this.overRideSamplingFreq.set(overRideSamplingFreq);
            this.logsDir = logsDir;
            // The initial value comes from whether the controller-home system property is present;
            // setMonitoredAppIsController can change it later.
            isMonitoringController = SystemUtils.getProperty("alvirel.controller.home") != null;
        }

        public virtual void setSamplingInterval(int samplingFreq)
        {
            if (samplingFreq != samplingRate.get())
            {
                logger.Info($"Updating callgraph granularity current val={samplingRate.get()}, new value={samplingFreq}");
                samplingRate.set(samplingFreq);
            }
        }

        /// <summary>
        /// Zero or a negative value means no local override, so the controller-pushed sampling rate
        /// is used.
        /// </summary>
        public virtual bool isOverrideSamplingFreqNOTSetExplicitly()
        {
            return overRideSamplingFreq.get() <= 0;
        }

        /// <summary>
        /// A slow in-flight request always uses the hotspot rate, which starts at 50, ignoring both
        /// the local override and the controller rate.
        /// </summary>
        public virtual int getSamplingInterval(bool slowInflightRequest)
        {
            if (slowInflightRequest)
            {
                return hotspotSamplingFrequency.get();
            }
            if (isOverrideSamplingFreqNOTSetExplicitly())
            {
                return samplingRate.get();
            }
            return overRideSamplingFreq.get();
        }

        public virtual void setOverrideSamplingRate(String rate)
        {
            // An empty value clears the override back to 0, and a non-number also parses to 0, so
            // both fall back to the global rate.
            if (StringOperations.isEmpty(rate))
            {
                overRideSamplingFreq.set(0);
                if (logger.IsDebugEnabled)
                {
                    // This is logged at Info but only when Debug is enabled.
                    logger.Info("Override sampling frequency re-set, global sampling rate will be used.");
                }
            }
            else
            {
                overRideSamplingFreq.set(StringOperations.safeParseInteger(rate, 0));
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Local Override sampling frequency set to [{overRideSamplingFreq.get()}]");
                }
            }
        }

        public virtual int getSlaQuietTime()
        {
            return slaQuietTime.get();
        }

        public virtual void setSlaQuietTime(int slaQuietTime)
        {
            this.slaQuietTime.set(slaQuietTime);
        }

        public virtual bool getShowRawSQL()
        {
            return showRawSQL.get();
        }

        public virtual void setShowRawSQL(bool showRawSQL)
        {
            this.showRawSQL.set(showRawSQL);
        }

        public virtual void resetExcludeConfiguration(String[] excludePrefixes)
        {
            excludedPackagePrefixes = parsePackagePrefix(excludePrefixes);
            logger.Info($"Setting Callgraph package excludes {CollectionHelper.arrayToString(excludedPackagePrefixes)}");
        }

        public virtual void resetAlwaysShowPackages(String[] alwaysShowPrefixes)
        {
            alwaysShowPackagePrefixes = parsePackagePrefix(alwaysShowPrefixes);
            logger.Info($"Setting Callgraph package always show {CollectionHelper.arrayToString(alwaysShowPackagePrefixes)}");
        }

        /// <summary>
        /// Each entry is expected to hold "=" before the prefix and a comma after it:
        /// "name=com.foo.*,x" gives "com.foo." when stripPackageWildCard removes the wildcard.
        /// </summary>
        private String[] parsePackagePrefix(String[] prefixes)
        {
            if (prefixes == null || prefixes.Length == 0)
            {
                return StringOperations.EMPTY_STRING_ARRAY;
            }
            String[] ret = new String[prefixes.Length];
            for (int i = 0, size = prefixes.Length; i < size; i++)
            {
                var excludePrefix = prefixes[i];
                String prefix;
                try
                {
                    // An entry with no comma makes IndexOf return -1, Substring then throws, and
                    // the catch below leaves that slot null.
                    prefix = excludePrefix.Substring(0, excludePrefix.IndexOf(","));
                    prefix = prefix.Substring(prefix.IndexOf('=') + 1);
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug($"Adding excluded package prefix -{prefix}");
                    }
                    prefix = StringOperations.stripPackageWildCard(prefix);
                    // The trailing dot stops "com.foo" from matching a class in "com.foobar".
                    prefix = prefix.EndsWith(".") ? prefix : (prefix + ".");
                    ret[i] = prefix;
                }
                catch (Exception e)
                {
                    logger.Warn(e, $"Invalid package prefix sent {excludePrefix}");
                }
            }
            // The result can contain null slots for entries that failed to parse, and it always
            // has the same length as the input.
            return ret;
        }

        /// <summary>
        /// Sets the Dont Show Packages Local Policy
        /// </summary>
        /// <param name="excludePrefixes"></param>
        /// <param name="shouldLog"></param>

        public virtual void resetLocalExcludeConfiguration(String excludePrefixes, bool shouldLog)
        {
            localExcludedPackagePrefixes = parseLocalPrefixes(excludePrefixes);
            if (shouldLog)
            {
                logger.Info($"Setting Callgraph package LOCAL excludes {CollectionHelper.arrayToString(localExcludedPackagePrefixes)}");
            }
        }

        /// <summary>
        /// Sets the Show Packages always local policy
        /// </summary>
        /// <param name="alwaysShowPrefixes"></param>
        public virtual void resetAlwaysShowConfiguration(String alwaysShowPrefixes)
        {
            localAlwaysShowPackagePrefixes = parseLocalPrefixes(alwaysShowPrefixes);
            logger.Info($"Setting Callgraph package LOCAL always show {CollectionHelper.arrayToString(localAlwaysShowPackagePrefixes)}");
        }

        /// <summary>
        /// The input is a plain comma-separated list with no "=" parsing, unlike the controller
        /// format handled by parsePackagePrefix.
        /// </summary>
        private String[] parseLocalPrefixes(String localPrefixes)
        {
            if (StringOperations.isEmpty(localPrefixes))
            {
                return StringOperations.EMPTY_STRING_ARRAY;
            }
            String[] localPrefixesArray = StringOperations.parseCommaSeparatedStringToArray(localPrefixes);
            String[] ret = new String[localPrefixesArray.Length];
            for (int i = 0, size = localPrefixesArray.Length; i < size; i++)
            {
                String prefix = localPrefixesArray[i];
                prefix = StringOperations.stripPackageWildCard(prefix);
                prefix = prefix.EndsWith(".") ? prefix : (prefix + ".");
                ret[i] = prefix;
            }
            return ret;
        }

        /// <summary>
        /// The result is true only for methods listed for the class in the helper table; a class
        /// with no entry returns false.
        /// </summary>
        public virtual bool includeClassAndMethod(String className, String methodName)
        {
            var classesAndMethodsToShow = CallGraphFilteringConfigHelper.systemClassesAndMethodsToNotIgnore.get(className);
            return classesAndMethodsToShow != null && classesAndMethodsToShow.contains(methodName);
        }

        /// <summary>
        /// The controller excludes are checked first and the local excludes second; matching either
        /// one excludes the class.
        /// </summary>
        public virtual bool excludeClass(String className)
        {
            for (int i = 0, size = excludedPackagePrefixes.Length; i < size; i++)
            {
                var prefix = excludedPackagePrefixes[i];
                // A null slot left by parsePackagePrefix is skipped here.
                if (prefix != null && className.StartsWith(prefix))
                {
                    return true;
                }
            }
            for (int i = 0; i < localExcludedPackagePrefixes.Length; i++)
            {
                var prefix = localExcludedPackagePrefixes[i];
                if (className.StartsWith(prefix))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The caller decides whether this wins over excludeClass; this method only reports a match
        /// in either always-show list.
        /// </summary>
        public virtual bool overrideExcludedPackageForClass(String className)
        {
            for (int i = 0; i < alwaysShowPackagePrefixes.Length; i++)
            {
                String prefix = alwaysShowPackagePrefixes[i];
                if (prefix != null && className.StartsWith(prefix))
                {
                    return true;
                }
            }

            for (var i = 0; i < localAlwaysShowPackagePrefixes.Length; i++)
            {
                var prefix = localAlwaysShowPackagePrefixes[i];
                if (className.StartsWith(prefix))
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool isAgentClass(String className, ReverseArray<StackTraceElement> currentCompleteStack, int currentElementIndex)
        {
            if (!isMonitoringController)
            {
                return isAgentClassNotController(className);
            }
            else
            {
                return isAgentClassIsController(className, currentCompleteStack, currentElementIndex);
            }
        }

        private bool isAgentClassNotController(String className)
        {
            bool isAgentClass = false;
            for (int i = 0; i < CallGraphFilteringConfigHelper.NOT_CONTROLLER_AD_PACKAGES.Length; i++)
            {
                if (className.StartsWith(CallGraphFilteringConfigHelper.NOT_CONTROLLER_AD_PACKAGES[i]))
                {
                    isAgentClass = true;
                    break;
                }
            }
            return isAgentClass;
        }

        /// <summary>
        /// When the monitored application is the controller, com.alvirel classes are ambiguous.
        /// They count as agent classes only if a definite agent frame appears before any definite
        /// controller frame when scanning toward index 0.
        /// </summary>
        private bool isAgentClassIsController(String className, ReverseArray<StackTraceElement> currentCompleteStack, int currentElementIndex)
        {
            bool isAgentClass = false;
            if (!isDefiniteControllerClass(className))
            {
                if (isDefiniteAgentClassIfController(className))
                {
                    isAgentClass = true;
                }
                else if (className.StartsWith("com.alvirel") && (currentElementIndex > 0) && (currentCompleteStack != null))
                {
                    // The scan runs from the frame just before the current one down to 0 and stops
                    // at the first definite controller frame.
                    for (int inner = currentElementIndex - 1; inner >= 0; inner--)
                    {

                        string innerClassName = currentCompleteStack._get(inner).getClassName();
                        if (isDefiniteControllerClass(innerClassName))
                        {
                            break;
                        }
                        else if (isDefiniteAgentClassIfController(innerClassName))
                        {
                            isAgentClass = true;
                            break;
                        }
                    }
                }
            }
            return isAgentClass;
        }

        /// <summary>
        /// This method is required when the agent instruments an application that is not in itself, which is in itself. This is due to the presense much more presents the agent packages, that the controller packages in the stack trace. Filtering rules for the most part exlcude com.alvirel packages, however this triggers an exclusion of all the
        /// actual controller stack trace alsoe. eg stack traces of interest of controller packages - com.ralbevel.ee.controller.
        /// -> com.alvirel.ee.agent -> com.ralbevel.ee.controller.
        /// com.alvirel.ee.agent.appagent.services.snapshot.callstack.SnapshotCallTreeMaker.onCallExit(SnapshotMakerState.java:
        /// </summary>        
        private bool isDefiniteAgentClassIfController(String className)
        {
            return className.StartsWith("com.alvirel.ee.agent");
        }

        /// <summary>
        /// This method is required when the agent instruments an application that is not in itself, which is in itself. This is due to the presense much more presents the agent packages, that the controller packages in the stack trace. Filtering rules for the most part exlcude com.alvirel packages, however this triggers an exclusion of all the
        /// actual controller stack trace alsoe. eg stack traces of interest of controller packages - com.ralbevel.ee.controller.
        /// -> com.alvirel.ee.agent -> com.ralbevel.ee.controller.
        /// com.alvirel.ee.agent.appagent.services.snapshot.callstack.SnapshotCallTreeMaker.onCallExit(SnapshotMakerState.java:
        /// </summary>  
        private bool isDefiniteControllerClass(String className)
        {
            bool isControllerClass = false;
            for (int i = 0; i < CallGraphFilteringConfigHelper.DEFINITE_CONTROLLER_PACKAGES.Length; i++)
            {
                if (className.StartsWith(CallGraphFilteringConfigHelper.DEFINITE_CONTROLLER_PACKAGES[i]))
                {
                    isControllerClass = true;
                    break;
                }
            }
            return isControllerClass;
        }

        public virtual String getLogsDir()
        {
            return logsDir;
        }

        public virtual void setMinDurationForJDBCCalls(int minDurationForJDBCCalls)
        {
            this.minDurationForJDBCCalls = minDurationForJDBCCalls;
        }

        /// <summary>
        /// Each call creates a new time-stamped file under logsDir/callgraphs, creating the
        /// directory if needed; the caller owns the returned writer and must close it.
        /// </summary>
        public virtual PrintWriter createTraceWriterFile()
        {
            String time = ClockUtils.getFormattedTime();
            File logDir = new File(logsDir, CALLGRAPH_DIR);
            logDir.mkdirs();
            String fileName = "callgraph_" + time + "_trace.log";
            File traceFile = new File(logDir, fileName);
            logger.Trace($"Writing call graph trace to file [{traceFile}]");
            return new PrintWriter(traceFile);
        }

        public virtual int getMinDurationForJDBCCalls()
        {
            return minDurationForJDBCCalls;
        }

        public virtual void setMonitoredAppIsController(bool value)
        {
            isMonitoringController = value;
        }

        private IAgentAtomicInteger overRideSamplingFreq =
                new AgentAtomicIntegerImpl();
        /// <summary>
        /// Starts at 50 to match DEFAULT_HOTSPOT_SAMPLING_FREQUENCY; nothing in this class changes
        /// it.
        /// </summary>
        private IAgentAtomicInteger hotspotSamplingFrequency =
                new AgentAtomicIntegerImpl(50);
        private IAgentAtomicInteger samplingRate =
                 new AgentAtomicIntegerImpl();
        private IAgentAtomicInteger slaQuietTime =
                                   new AgentAtomicIntegerImpl();
        private IAgentAtomicBoolean showRawSQL = new AgentAtomicBooleanImpl();
        /// <summary>
        /// These lists are replaced as whole arrays and never changed in place, so readers that
        /// loop over one array are not affected by a concurrent reset.
        /// </summary>
        private volatile String[] excludedPackagePrefixes =
                   StringOperations.EMPTY_STRING_ARRAY;
        private volatile String[] localExcludedPackagePrefixes =
                    StringOperations.EMPTY_STRING_ARRAY;
        private volatile String[] alwaysShowPackagePrefixes =
                    StringOperations.EMPTY_STRING_ARRAY;
        private volatile String[] localAlwaysShowPackagePrefixes =
                    StringOperations.EMPTY_STRING_ARRAY;

        /// <summary>
        /// Used until the controller pushes a value through setSamplingInterval.
        /// </summary>
        private const int DEFAULT_SAMPLING_FREQUENCY = 10;
        private const int DEFAULT_HOTSPOT_SAMPLING_FREQUENCY = 50;
        private const int DEFAULT_QUIET_TIME_POST_SLA_FAILURE_IN_MINS = 30;

        public const string EMPTY_STRING = "";

        private const string CALLGRAPH_DIR = "callgraphs";

        private volatile int minDurationForJDBCCalls = 0;

        private volatile bool isMonitoringController = false;
    }
}
