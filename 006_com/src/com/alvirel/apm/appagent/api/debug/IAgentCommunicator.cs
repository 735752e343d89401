using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.apm.appagent.api.debug
{
	public interface IAgentCommunicator
	{
	  /// <summary>
	  /// The wait is given in seconds, while the timeout of getAgentLog has no unit in its name.
	  /// </summary>
	  bool waitForConfig(IConfigMatcher matcher, long waitTimeInSeconds);

	  void notifyOnConfigChange(bq countDownLatch, IConfigMatcher matcher);

	  void notifyOnTransactionConfig(bq notificationObject, String xmlRegex);
	  void notifyOnTransientConfigChange(bq countDownLatch, ITransientConfigMatcher matcher);
	  void notifyOnTransientTxnConfigCustomRule(bq countDownLatch, String entryPointType, String customRuleName);
	  void notifyOnTransientTxnEntryPoint(bq countDownLatch, String entryPointType, bool enabled);
	  void notifyOnTransientTxnDiscovery(bq countDownLatch, String entryPointType, bool enabled);
	  void notifyOnTransientTxnConfigExcludeRule(bq countDownLatch, String entryPointType, String excludeRuleName);
	  void notifyOnTransientFilterDetection(bq countDownLatch, String entryPointType, bool enabled);
	  void notifyOnTransactionConfig(bq notificationObject, String xPathExpression, String xmlRegex);
	  void notifyOnNodePropertyChange(bq notificationObject, String key, String value);
	  /// <summary>
	  /// With params, callers may pass any number of matchers, including none.
	  /// </summary>
	  void notifyOnTransformation(bq notificationObject, params ITransformationMatch[] matchers);
	  /// <summary>
	  /// As with notifyOnTransformation, the matchers array may be empty.
	  /// </summary>
	  void notifyOnLog(bq notificationObject, params ILogMatch[] matchers);
	  String[] getAgentLog(int timeout);
	}
}
