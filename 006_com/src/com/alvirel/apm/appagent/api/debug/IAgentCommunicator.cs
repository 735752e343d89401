/*
 * Debug contract for waiting on agent activity. Most methods hand over a CountDownLatch together
 * with a matcher or key values that describe the awaited event: a config change, a transient
 * transaction setting, a node property, a transformation or a log line. waitForConfig is the
 * direct form; it takes a matcher and a wait in seconds and returns a bool. getAgentLog returns
 * log lines and takes an int timeout.
 */
using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.apm.appagent.api.debug
{
	public interface IAgentCommunicator
	{
	  bool waitForConfig(IConfigMatcher matcher, long waitTimeInSeconds);

	  void notifyOnConfigChange(CountDownLatch countDownLatch, IConfigMatcher matcher);

	  void notifyOnTransactionConfig(CountDownLatch notificationObject, String xmlRegex);
	  void notifyOnTransientConfigChange(CountDownLatch countDownLatch, ITransientConfigMatcher matcher);
	  void notifyOnTransientTxnConfigCustomRule(CountDownLatch countDownLatch, String entryPointType, String customRuleName);
	  void notifyOnTransientTxnEntryPoint(CountDownLatch countDownLatch, String entryPointType, bool enabled);
	  void notifyOnTransientTxnDiscovery(CountDownLatch countDownLatch, String entryPointType, bool enabled);
	  void notifyOnTransientTxnConfigExcludeRule(CountDownLatch countDownLatch, String entryPointType, String excludeRuleName);
	  void notifyOnTransientFilterDetection(CountDownLatch countDownLatch, String entryPointType, bool enabled);
	  void notifyOnTransactionConfig(CountDownLatch notificationObject, String xPathExpression, String xmlRegex);
	  void notifyOnNodePropertyChange(CountDownLatch notificationObject, String key, String value);
	  /// <summary>
	  /// The params arrays let a caller pass several matchers, or none, in a single call.
	  /// </summary>
	  void notifyOnTransformation(CountDownLatch notificationObject, params ITransformationMatch[] matchers);
	  void notifyOnLog(CountDownLatch notificationObject, params ILogMatch[] matchers);
	  String[] getAgentLog(int timeout);
	}
}
