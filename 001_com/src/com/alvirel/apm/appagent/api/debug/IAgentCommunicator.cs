/*
 * Declares a debug contract for watching an agent from outside. Each notify method pairs a
 * caller-supplied CountDownLatch with the criteria to watch: configuration payloads, transaction
 * config by regex or XPath, transient discovery settings per entry point type, node properties,
 * instrumentation level, class transformations and log entries. waitForConfig is the blocking
 * form, taking a matcher and a timeout and answering with a bool. getAgentLog returns the log as
 * lines. The matcher interfaces below supply the predicates.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.apm.appagent.api.debug
{
    public interface IAgentCommunicator
    {
        bool waitForConfig(IConfigMatcher matcher, long waitTimeInSeconds);
        void notifyOnConfigChange(CountDownLatch countDownLatch, IConfigMatcher matcher);
        /// <summary>
        /// Regex-only overload; the overload further down adds an XPath expression before the
        /// regex.
        /// </summary>
        void notifyOnTransactionConfig(CountDownLatch notificationObject, string xmlRegex);
        void notifyOnTransientConfigChange(CountDownLatch countDownLatch, ITransientConfigMatcher matcher);
        void notifyOnTransientTxnConfigCustomRule(CountDownLatch countDownLatch, string entryPointType, string customRuleName);
        void notifyOnTransientTxnEntryPoint(CountDownLatch countDownLatch, string entryPointType, bool enabled);

        void notifyOnTransientTxnDiscovery(CountDownLatch countDownLatch, string entryPointType, bool enabled);

        void notifyOnTransientTxnConfigExcludeRule(CountDownLatch countDownLatch, string entryPointType,
                                              string excludeRuleName);

        void notifyOnTransientFilterDetection(CountDownLatch countDownLatch, string entryPointType,
                                         bool enabled);
        void notifyOnTransactionConfig(CountDownLatch notificationObject, string xPathExpression, string xmlRegex);
        void notifyOnNodePropertyChange(CountDownLatch notificationObject, string key, string value);

        void notifyOnInstrumentationLevelChange(CountDownLatch countDownLatch,
                                                             string instrumentation);
        /// <summary>
        /// Because this is a params array, zero matchers is legal and arrives as an empty array,
        /// not null.
        /// </summary>
        void notifyOnTransformation(CountDownLatch notificationObject, params ITransformationMatch[] matchers);

        void notifyOnLog(CountDownLatch notificationObject, params ILogMatch[] matchers);

        string[] getAgentLog(int timeout);
    }

    public interface IConfigMatcher
    {
        bool configMatches(ADMap<string, object> payload);
    }

    public interface ILogMatch
    {
        bool matches(string logLevel, string message, string stackTrace);
    }

    public interface ITransformationMatch
    {
        /// <summary>
        /// An applied transformation reports class, method and interceptor names, while a skipped
        /// one reports only the class name.
        /// </summary>
        bool onTransformation(string className, string methodName, string interceptorName);
        bool onSkippedTransformation(string className);
    }

    public interface ITransientConfigMatcher
    {
        /// <summary>
        /// Takes an untyped object, so each implementation casts to the config type it expects.
        /// </summary>
        bool configMatches(object btDiscoveryConfig);
    }
}
