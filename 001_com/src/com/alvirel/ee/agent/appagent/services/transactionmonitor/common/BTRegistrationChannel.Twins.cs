/*
 * Holds the answer to a business transaction registration request in one object: the registered,
 * invalid and unregistered transactions, the registered backends and the registered federated
 * metadata. The constructor reads all five from the request once, and the getters hand back those
 * same collections. Nothing here copies, checks or changes them, so callers get exactly what the
 * request returned, a null included.
 */
using System;
using System.Collections.Generic;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using ChattyLogger = AlviRel.Log.ChattyLogger;

	using AgentDebugEventSender = com.alvirel.ee.agent.debug.AgentDebugEventSender;
	using AgentDebugBTRegistrationEvent = com.alvirel.ee.agent.debug.events.AgentDebugBTRegistrationEvent;
	using BackendRegistrationDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.BackendRegistrationDelegate;
	using MetricAggregatorType = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType;
	using AgentRawMetricIdentifier = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier;
	using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;
	using IMetricReporterFactory = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using IMetricHandler = com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler;
	using AgentRequestLogger = com.alvirel.ee.agent.appagent.kernel.config.AgentRequestLogger;
	using AgentRestRequestFactory = com.alvirel.ee.agent.appagent.kernel.AgentRestRequestFactory;
	using CategoryNav = com.alvirel.ee.metrics.boot.CategoryNav;
	using PerformanceCounter = com.alvirel.ee.metrics.boot.PerformanceCounter;
	using FederationMetadataRegistrationDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation.FederationMetadataRegistrationDelegate;
	using MetricClusterRollupType = com.alvirel.ee.controller.api.constants.MetricClusterRollupType;
	using MetricHoleHandlingType = com.alvirel.ee.controller.api.constants.MetricHoleHandlingType;
	using MetricTimeRollupType = com.alvirel.ee.controller.api.constants.MetricTimeRollupType;
	using UnresolvedBackendCallInfo = com.alvirel.ee.controller.api.dto.UnresolvedBackendCallInfo;
	using BusinessTransaction = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;
	using RegisteredMetadata = com.alvirel.ee.controller.api.dto.federation.RegisteredMetadata;
	using IBTRegistrationRequest = com.alvirel.ee.rest.controller.request.spi.IBTRegistrationRequest;
	using IHttpExecutionResponse = com.alvirel.ee.util.spi.IHttpExecutionResponse;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	/// <summary>
	///  POJO to encapsulate BT registration response.
	/// </summary>
	public class BTRegistrationResponseObject
	{
		/// <summary>
		/// Each field is assigned only in the constructor, so which collection it refers to is
		/// fixed once the object is built.
		/// </summary>
		private readonly ICollection<BusinessTransaction> registeredTransactions;
		private readonly ICollection<BusinessTransaction> invalidTransactions;
		private readonly ICollection<BusinessTransaction> unregisteredTransactions;
		private readonly ICollection<UnresolvedBackendCallInfo> registeredBackends;
		private readonly ICollection<RegisteredMetadata> registeredMetadatas;

		/// <summary>
		/// Keeps the collections the response returns rather than copying them, so later changes to
		/// the response's collections show up here.
		/// </summary>
		public BTRegistrationResponseObject(IBTRegistrationRequest btRegistrationResponse)
		{
			// getTransactions supplies the registered transactions; each of the other four fields
			// comes from the request getter of the matching name.
			registeredTransactions = btRegistrationResponse.getTransactions();
			invalidTransactions = btRegistrationResponse.getInvalidTransactions();
			unregisteredTransactions = btRegistrationResponse.getUnregisteredTransactions();
			registeredBackends = btRegistrationResponse.getRegisteredBackends();
			registeredMetadatas = btRegistrationResponse.getRegisteredFederatedMetadataCollection();
		}

		/// <summary>
		/// Returns the stored reference itself; a caller that modifies it modifies the request's
		/// collection as well.
		/// </summary>
		public virtual ICollection<BusinessTransaction> getInvalidTransactions()
		{
			return invalidTransactions;
		}

		/// <summary>
		/// Whatever getTransactions returned on the request when this object was built.
		/// </summary>
		public virtual ICollection<BusinessTransaction> getRegisteredTransactions()
		{
			return registeredTransactions;
		}

		public virtual ICollection<BusinessTransaction> getUnregisteredTransactions()
		{
			return unregisteredTransactions;
		}

		/// <summary>
		/// Of the type that ExitCallRegistry.registerBackends takes.
		/// </summary>
		public virtual ICollection<UnresolvedBackendCallInfo> getRegisteredBackends()
		{
			return registeredBackends;
		}

		/// <summary>
		/// The collection getRegisteredFederatedMetadataCollection returned.
		/// </summary>
		public virtual ICollection<RegisteredMetadata> getRegisteredMetadatas()
		{
			return registeredMetadatas;
		}
	}

}
