/*
 * Declares the operations that decide whether an intercepted call becomes a business transaction,
 * and what it is named. Entry matching goes through the acceptAndIdentify methods, each of which
 * takes an IMatchPointPayload and a transformationId. A continuing transaction arrives either as
 * CorrelationHeaders with a TraceContext or as an ITransactionContinuationInfo.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface ITransactionAcceptor
	{
		bool acceptAndIdentifyTransaction(IMatchPointPayload matchPointPayLoad, int transformationId, IConfigHolder entryPointDelegate);
		bool acceptAndIdentifyPendingTransaction(IMatchPointPayload matchPointPayLoad, int transformationId, IConfigHolder entryPointDelegate);
		bool processContinuingTransaction(CorrelationHeaders correlationHeaders, TraceContext traceContext);
		bool processContinuingTransaction(ITransactionContinuationInfo correlationInfo);
		AgentBusinessTransaction getOrCreateTransaction(String name, DiscoveryNamingConfig namingConfig, bool isPendingBT);
		/// <summary>
		/// This overload adds isBtLockdownOverride to the three-argument form.
		/// </summary>
		AgentBusinessTransaction getOrCreateTransaction(String name, DiscoveryNamingConfig namingConfig, bool isPendingBT, bool isBtLockdownOverride);
		/// <summary>
		/// Takes the raw invocation (target object, class and method names, parameter values) and a
		/// separate payload for endpoint matching.
		/// </summary>
		ServiceEndPointADD acceptAndIdentifyServiceEndPoint(IBTContext btContext, ICurrentTransactionContext transactionContext, object invokedObject, String className, String methodName, object[] paramValues, int transformationId, ITransactionMonitor transactionMonitor, IEntryPointDelegate entryPointDelegate, IMatchPointPayload payloadForServiceEndpoint);
		/// <summary>
		/// Returns a string, not a bool like the other accept methods, and takes an isLiveMode
		/// flag.
		/// </summary>
		string acceptAndIdentifyTransientBT(IMatchPointPayload matchPointPayload, int transformationId, IConfigHolder configHolder, bool isLiveMode);
		void validatePendingBt(BTInfo btInfo);
		void filterPendingBt(BTInfo btInfo);
		string getNameFromConfiguredNamingScheme(IMatchPointPayload matchPointPayload, DiscoveryNamingConfig discoveryConfig, IEntryPointDelegate entryPointDelegate, bool btExludeEarly);
		IServiceEndpointDetector getServiceEndpointDelegate();
	}
}
