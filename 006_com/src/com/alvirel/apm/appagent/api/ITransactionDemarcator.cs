using System;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.apm.appagent.api
{

	/// <summary>
	/// Calls come in pairs. Every beginExternalCall needs an endExternalCall. Every
	/// begin...AndAddCurrentThread needs the matching end...AndRemoveCurrentThread, or the
	/// thread-local stays occupied and cannot serve the next transaction on this thread.
	/// </summary>
	public interface ITransactionDemarcator
	{

	  /// <summary>
	  /// To be called before invoking an external service such as a web application or DB. The metrics captured
	  /// can be counts, response times, etc. Ideally, only synchronous remote calls must be instrumented.
	  /// 
	  /// Each call of this method MUST be matched by a call to endExternalServiceInvocation()
	  /// </summary>
	  /// <param name="invokedServiceIdentifyingName">
	  ///          the name that uniquely identifies the service and to be used for metric name. This should include the
	  ///          hostname/IP, port.</param>
	  /// <param name="invokedServiceDisplayName">
	  ///          the name to be used for the display </param>
	  /// <param name="synchronous">
	  ///          if the call is synchronous or not </param>
	  /// <returns> the generated unique ID of the exit call </returns>
	  String beginExternalCall(String invokedServiceIdentifyingName, String invokedServiceDisplayName, bool synchronous);

	  /// <summary>
	  /// To be called before invoking an external service such as a web application or DB. The metrics captured
	  /// can be counts, response times, etc. Ideally, only synchronous remote calls must be instrumented.
	  /// 
	  /// Each call of this method MUST be matched by a call to endExternalServiceInvocation()
	  /// </summary>
	  /// <param name="invokedServiceIdentifyingProperties">
	  ///          the set of properties that uniquely identifies the service and to be used for metric name. </param>
	  /// <param name="invokedServiceDisplayName">
	  ///          the name to be used for the display or model </param>
	  /// <param name="synchronous">
	  ///          if the call is synchronous or not </param>
	  /// <returns> the generated unique ID of the exit call </returns>
	  String beginExternalCall(ADMap<String, String> invokedServiceIdentifyingProperties, String invokedServiceDisplayName, bool synchronous);

	  /// <summary>
	  /// To be called after invoking an external service such as a web application or DB. The metrics captured
	  /// can be counts, response times, etc. Ideally, only synchronous remote calls must be instrumented.
	  /// 
	  /// Each call of this method should be preceded by a matching call to beginExternalServiceInvocation()
	  /// The error string can be null. It will only be used when this is true.
	  /// </summary>
	  /// <param name="error"> if the call ended in error </param>
	  /// <param name="errorDetail"> any error details.</param>
	  void endExternalCall(bool error, String errorDetail);

	  /// <summary>
	  /// Called when you want to continue a transaction already in progress while making this thread a part
	  /// of the transaction also.
	  /// 
	  /// You can call any of the methods in the ITransactioninstrumentation interface until you call endContinuingTransactionAndRemoveCurrentThread()
	  ///
	  /// You MUST always make a call to {@link #endContinuingTransactionAndRemoveCurrentThread()} also.
	  /// </summary>
	  /// <param name="alviRelTransactionHeader"> Non-null means the name for the transaction.</param>
	  /// <param name="uniqueIdentifierForTransaction"> This can be discovered from the outgoing headers in an HTTP request for example. Non-null means continue a business transaction in progress.</param>
	  /// <returns> the generated unique guid for this transaction if one is not already created. </returns>
	  String beginContinuingTransactionAndAddCurrentThread(String alviRelTransactionHeader, String uniqueIdentifierForTransaction);

	  /// <summary>
	  /// This method is called to end current transaction in the thread, remove it from current agentThreadLocal
	  /// (so that the agentThreadLocal can be used for next transaction in this thread) and stop instrumentation.
	  /// Ideally caller must call Util.Instrumentation.isThisTOpLevelComponent() before calling this method.
	  /// 
	  /// Returns true if all is well, and false if something is wrong.
	  /// </summary>
	  bool endContinuingTransactionAndRemoveCurrentThread();

	  /// <summary>
	  /// This method should be called at the end of continuing transaction in the thread, remove it from current threadLocal
	  /// (so that the threadLocal can be used for next transaction in this thread) and stop instrumentation.
	  /// Ideally caller must call Util.Instrumentation.isThisTOpLevelComponent() before calling this method.
	  /// 
	  /// The parameter can be null and will be ignored in that case. It is an exception which can be reported.
	  /// This is useful as sometimes the client might want to convey the exception involved in ending the transaction
	  /// without throwing it.
	  /// 
	  /// Returns true if all is well, and false if something is wrong
	  /// </summary>
	  /// <param name="unhandledError"> the exception to report, or null </param>
	  bool endContinuingTransactionAndRemoveCurrentThread(Exception unhandledError);

	  /// <summary>
	  /// This identifier can be read from outgoing headers elsewhere and passed back into the begin
	  /// and addCurrentThread methods to join this transaction.
	  /// </summary>
	  String getUniqueIdentifierForTransaction();

	  /// <summary>
	  /// Counterpart of getUniqueIdentifierForTransaction; the bool result tells whether the
	  /// identifier was set.
	  /// </summary>
	  bool setUniqueIdentifierForTransaction(String uniqueIdentifierForTransaction);

	  /// <summary>
	  /// Joins the current thread to an existing transaction by its identifier; detach it again
	  /// with removeCurrentThreadFromTransaction.
	  /// </summary>
	  bool addCurrentThreadToTransaction(String uniqueIdentifierForTransaction, String activityName, ADMap<String, String> activityProperties);


	  /// <summary>
	  /// Detaches the current thread; thrownException carries any error to report along with the
	  /// detachment.
	  /// </summary>
	  bool removeCurrentThreadFromTransaction(Exception thrownException);

	  /// <summary>
	  /// Remove the link between the current threads and the transaction.
	  /// No more instrumentation is allowed on the current thread after calling this. Which means any method calls must
	  /// still be nested with respect to any continue or continue() calls.
	  /// 
	  /// This call should be be matched with an activateTransaction call with the same current transaction object.
	  /// </summary>
	  bool removeCurrentThreadFromTransaction(String context, Exception throwable);

	  /// <summary>
	  /// Associate an activity name for the the data collector/snapshot entry for the current entry point
	  /// </summary>
	  /// <param name="activityName">
	  ///          the activityname for the current running method in the thread </param>
	  bool setActivityNameForCurrentThread(String activityName);

	  /// <summary>
	  /// Add a property that needs to be shown in the panel
	  /// </summary>
	  bool addPropertyForCurrentThread(String name, String value);

	  /// <summary>
	  /// Add a set of properties that need to be shown in the panel
	  /// </summary>
	  /// <param name="properties">
	  ///          Key value pairs that need to be shown on the panel </param>
	  bool addPropertiesForCurrentThread(ADMap<String, String> properties);

	  /// <summary>
	  /// The message parameter is typed Object; the returned string is the header input for
	  /// beginContinuingTransaction.
	  /// </summary>
	  String extractTransactionHeaderFromJMSMessage(Object jmsMessage);

	  /// <summary>
	  /// Unlike the AndAddCurrentThread form, this leaves the calling thread unattached; close it
	  /// with endContinuingTransaction using the same header.
	  /// </summary>
	  String beginContinuingTransaction(String alviRelTransactionHeader, String uniqueIdentifierForTransaction);

	  /// <summary>
	  /// Keyed by the same header that was passed to beginContinuingTransaction.
	  /// </summary>
	  bool endContinuingTransaction(String alviRelTransactionHeader);

	  /// <summary>
	  /// Close with endOriginatingTransaction using the same uniqueIdentifierForTransaction.
	  /// </summary>
	  String beginOriginatingTransaction(String transactionName,String uniqueIdentifierForTransaction);

	  bool endOriginatingTransaction(String uniqueIdentifierForTransaction);

	  /// <summary>
	  /// This form attaches the calling thread, so it must be closed with
	  /// endOriginatingTransactionAndRemoveCurrentThread.
	  /// </summary>
	  String beginOriginatingTransactionAndAddCurrentThread(String transactionName,String uniqueIdentifierForTransaction);

	  bool endOriginatingTransactionAndRemoveCurrentThread();

	  /// <summary>
	  /// Reports context and throwable with the end, mirroring
	  /// removeCurrentThreadFromTransaction(String, Exception).
	  /// </summary>
	  bool endOriginatingTransactionAndRemoveCurrentThread(String context, Exception throwable);
	}
}
