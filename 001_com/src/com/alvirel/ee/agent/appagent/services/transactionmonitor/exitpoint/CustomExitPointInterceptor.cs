/*
 * Intercepts instrumented methods that match custom exit point definitions and builds a
 * CustomCurrentExitCall for the first matching rule whose definition's method signature fits the
 * call and whose exit point type is not disabled. Begin and end tracking are skipped when an
 * account profile exists and has custom exit points turned off. Otherwise the base interceptor
 * drives the call and consults the overrides here for host-resolution timing, the backend
 * resolver, snapshot details, naming and metrics. Transaction correlation is off at both ends.
 * After the base metric report, numeric values gathered from the method are reported as custom sum
 * or average metrics.
 */
using System;
using System.Text;
using System.Collections.Generic;

using AlviRel.Common;
using AlviRel.Log;

using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{

	public class CustomExitPointInterceptor : AFastTransactionExitPointInterceptor
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.CustomExitPointInterceptor");

		private const string NAME = "com.alvirel.CustomExitPointInterceptor";
		private const string DESC = "exit." + "Custom";

		protected internal readonly CustomExitPointDefinitionManager customExitPointDefinitionManager;
		/// <summary>
		/// Taken from CustomBackendResolver.getInstance in both constructors, so every interceptor
		/// built here hands out that same resolver.
		/// </summary>
		private readonly CustomBackendResolver customBackendResolver;

		public CustomExitPointInterceptor(CustomExitPointDefinitionManager customExitPointDefinitionManager)
		{
			this.customExitPointDefinitionManager = customExitPointDefinitionManager;
			this.customBackendResolver = CustomBackendResolver.getInstance();
		}

		public CustomExitPointInterceptor(AFTEPConstructorArgs args, CustomExitPointDefinitionManager customExitPointDefinitionManager) : base(args)

		{
			this.customExitPointDefinitionManager = customExitPointDefinitionManager;
			this.customBackendResolver = CustomBackendResolver.getInstance();
		}

		/// <summary>
		/// This method is the entry point for instrumentation fast interceptors.
		/// </summary>
		public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			// A null profile does not block tracking; only a profile that exists and reports
			// custom exit points disabled makes this return null before the base tracking starts.
			AccountProfile accountProfile = AgentProperties.getInstance().getAccountProfile();
			if (accountProfile != null && !accountProfile.isCustomExitPointsEnabled())
			{
				return null;
			}
			return base.onMethodBeginTracked(invokedObject, className, methodName, paramValues, transformationId);
		}

		public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
		{
			// Uses the same profile check as the begin hook, so with custom exit points disabled
			// neither end of the call reaches the base interceptor.
			AccountProfile accountProfile = AgentProperties.getInstance().getAccountProfile();
			if (accountProfile != null && !accountProfile.isCustomExitPointsEnabled())
			{
				return;
			}
			base.onMethodEndTracked(state, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId);
		}

		protected internal override bool isMetricsReporter()
		{
			return true;
		}

		/// <summary>
		/// For a custom exit call, hosts are resolved at method begin unless one of the
		/// definition's exit point identifiers uses the return-value gatherer type, which can only
		/// read the value passed to the end hook. A null identifier list counts as no such
		/// identifier and yields true.
		/// </summary>
		protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall exitCall)
		{
			if (!(exitCall is CustomCurrentExitCall))
			{
				return false;
			}

			CustomCurrentExitCall customExitCall = (CustomCurrentExitCall)exitCall;
			if (customExitCall.getExitPointDefinition().getExitPointIdentifiers() != null)
			{
			  foreach (MethodInvocationDataGathererConfig gathererConfig in customExitCall.getExitPointDefinition().getExitPointIdentifiers())
			  {
				  if (gathererConfig.getGathererType().Equals("RETURN_VALUE_GATHERER_TYPE"))
				  {
					  return false;
				  }
			  }
			}
			return true;
		}

		protected internal override bool isHostResolverOnMethodEnd(CurrentExitCall exitCall)
		{
			if (!(exitCall is CustomCurrentExitCall))
			{
				return false;
			}
			// Returns the complement of the begin decision, so a custom exit call resolves its
			// host at exactly one end; any other exit call type resolves at neither.
			return !isHostResolverOnMethodBegin(exitCall);
		}

		protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
		{
			return customBackendResolver;
		}

		/// <summary>
		/// Both correlation hooks return false for every transformation id, and getHeaderCarrier
		/// below returns null, so this interceptor never propagates correlation data with the call.
		/// </summary>
		protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
		{
			return false;
		}

		protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
		{
			return false;
		}

		protected internal override object getHeaderCarrier(object invokedObject, object[] arguments, object returnValue)
		{

			return null;
		}

		/// <summary>
		/// This will report the data for the method back into the snapshots.
		/// 
		/// </summary>
		protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
		{
			// Precondition: the current exit call must be a CustomCurrentExitCall, since this cast
			// throws otherwise. Nothing is added to the snapshot when the definition or its
			// gatherer list is null.
			CustomCurrentExitCall customExitCall = (CustomCurrentExitCall)currentExitCall;
			if (customExitCall.getExitPointDefinition() != null)
			{
				MethodInvocationDataGathererConfig[] dataGathererConfigs = customExitCall.getExitPointDefinition().getInstrumentationPoint().getDataGathererConfigurations();
				if (dataGathererConfigs != null)
				{
				// Stays null when the gatherer list is empty, and that null is what the logging
				// and convertMap below receive.
				ADMap<string, string> valueholder = null;
				if (dataGathererConfigs.Length > 0)
				{
					// For each configured gatherer, the value collected from the invocation is
					// stored under that gatherer's name.
					valueholder = new ADHashMap<string, string>(2, 1f);
					for (int i = 0; i < dataGathererConfigs.Length; i++)
					{
						MethodInvocationDataGathererConfig nameConfig = dataGathererConfigs[i];
						valueholder.put(nameConfig.getName(), InstrumentationPointUtil.getDataForMethod(invokedObject, className, methodName, paramValues, returnValue, nameConfig));
					}
				}

				if (logger.IsTraceEnabled)
				{
					logger.Trace($"For {className}.{methodName}" + "reporting detail for snapshot detail [" + valueholder + "]");
				}

				NameValuePair[] valuePair = NameValuePair.convertMap(valueholder);
				exitCallDetail.addProperties(valuePair);
				exitCallDetail.setDetailString(generateDetailString(valuePair));
				}
			}
		}

		/// <summary>
		/// Joins pairs as name=value separated by commas, with no trailing comma; for example
		/// (host, db1) and (port, 5432) give "host=db1,port=5432", and a null or empty array gives
		/// an empty string.
		/// </summary>
		private static string generateDetailString(NameValuePair[] valuePairs)
		{
			if (valuePairs == null || valuePairs.Length == 0)
			{
				return "";
			}
			StringBuilder detailString = new StringBuilder();
			for (int i = 0; i < valuePairs.Length; i++)
			{
				detailString.Append(valuePairs[i].getName()).Append("=").Append(valuePairs[i].getValue());
				if (i + 1 < valuePairs.Length)
				{
					detailString.Append(",");
				}
			}
			return detailString.ToString();
		}

		protected internal override TransactionExitPointType? getExitPointType()
		{
			return TransactionExitPointType.CUSTOM;
		}

		/// <summary>
		/// Override this method so that you can return a more specific exit point
		/// name for specialized exit points. This can be particularly useful to give
		/// the user more granularity over general instrumentation rules.
		/// </summary>
		/// <returns> the name of the exit call </returns>
		protected internal override string getExitPointName()
		{
			// Uses the exit call that the transaction monitor currently tracks, not a parameter,
			// so a custom exit call supplies its own type string as the name and any other kind
			// falls back to the base name.
			CurrentExitCall currentExitCall = txMonitor.getCurrentExitCall();
			if (currentExitCall is CustomCurrentExitCall)
			{
				return ((CustomCurrentExitCall) currentExitCall).getExitPointType();
			}
			return base.getExitPointName();
		}

		/// <summary>
		/// Returns -1 when the exit call is not custom or has no definition; otherwise it returns
		/// the definition's id.
		/// </summary>
		protected internal override long getCustomExitPointId(CurrentExitCall exitCall)
		{
			if (exitCall is CustomCurrentExitCall)
			{
				CustomCurrentExitCall customExitCall = (CustomCurrentExitCall)exitCall;
				if (customExitCall.getExitPointDefinition() != null)
				{
					return customExitCall.getExitPointDefinition().getId();
				}
			}
			return -1;
		}

		public override string getName()
		{
			return NAME;
		}

		public override string getDescription()
		{
			return DESC;
		}

		protected internal override void reportMetric(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, ICurrentTransactionContext context, ICurrentRequestContext requestContext, CurrentExitCall currentExitCall, LogLevel? logLevel, IErrorObject errorObject, int timeTaken)
		{
			// The base report runs first. Custom metrics follow only when a transaction context
			// exists, and currentExitCall is dereferenced at that point to obtain the exit
			// component.
			base.reportMetric(invokedObject, className, methodName, paramValues, thrownException, returnValue, context, requestContext, currentExitCall, logLevel, errorObject, timeTaken);
			//Report custom Metrics
			if (context != null)
			{
			reportCustomMetrics(context, invokedObject, className, methodName, paramValues, thrownException, returnValue, currentExitCall.getExitComponent());
			}
		}

		protected internal virtual void reportCustomMetrics(ICurrentTransactionContext context, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AExitComponent exitComponent)
		{
			// Reads the exit call from the context, not from a parameter, and casts it, so the
			// context must currently hold a CustomCurrentExitCall.
			CustomCurrentExitCall customExitCall = (CustomCurrentExitCall)context.getCurrentExitCall();

			// Returns early, logging at trace, when there is no definition, no instrumentation
			// point, no transaction, or a null or empty metric definition list.
			if ((customExitCall.getExitPointDefinition() == null) || (customExitCall.getExitPointDefinition().getInstrumentationPoint() == null) || context.getTransaction() == null || (customExitCall.getExitPointDefinition().getInstrumentationPoint().getCustomMetricDefinitions() == null) || (customExitCall.getExitPointDefinition().getInstrumentationPoint().getCustomMetricDefinitions().Length == 0))
			{
				logger.Trace($"No custom metrics to report for exit call {customExitCall}");
				return;
			}
			BackendCallHandler backendCallHandler = txMonitor.getBackendCallHandler();
			// Custom monitoring switched off for this exit call's type suppresses every custom
			// metric before any value is gathered.
			if (txMonitor.getExitCallMonitoringConfig().disableCustomMonitoring(customExitCall.getExitPointType()))
			{
				return;
			}
			string componentId = context.getCurrentExitCall().getComponentID();
			IList<ComponentLink> nextHopComponents = context.getCallerComponentList();
			InfoPointMetricDefinition[] aggregateDefinitions = customExitCall.getExitPointDefinition().getInstrumentationPoint().getCustomMetricDefinitions();
			if (aggregateDefinitions == null)
			{
				return;
			}
			foreach (InfoPointMetricDefinition infoPointMetricDefinition in aggregateDefinitions)
			{
				AgentBusinessTransaction businessTransaction = context.getTransaction();
				if (businessTransaction != null)
				{
					// Gathers one value per metric definition; a null result skips that definition
					// without logging.
					string returnedString = InstrumentationPointUtil.getDataForMethod(invokedObject, className, methodName, paramValues, returnValue, infoPointMetricDefinition.getMethodDataGathererConfig(), true);

					if (returnedString != null)
					{
						try
						{
							// The gathered string must parse as a whole number. "42" gives 42,
							// while "4.5" or "abc" throws FormatException, which is logged as a
							// warning and the loop continues with the next definition. A value
							// outside the long range raises OverflowException, which this catch
							// does not handle.
							long customMetricValue = System.Convert.ToInt64(returnedString);
							// A non-null component id is reported against; otherwise the exit call
							// info is used. When both are null, nothing is reported for this
							// definition.
							if (componentId != null)
							{
								// An AVERAGE rollup maps to CUSTOM_AVERAGE, and any other rollup
								// type maps to CUSTOM_SUM.
								if (infoPointMetricDefinition.getMetricTimeRollupType() == com.alvirel.ee.controller.api.constants.MetricTimeRollupType.@AVERAGE)
								{
									backendCallHandler.reportCustomExitCallCustomMetric(businessTransaction, getExitPointType(), nextHopComponents, componentId, infoPointMetricDefinition.getName(), BTPerformanceCounterType.CUSTOM_AVERAGE, customMetricValue, customExitCall.getExitPointDefinition().getId(), exitComponent);
								}
								else
								{
									backendCallHandler.reportCustomExitCallCustomMetric(businessTransaction, getExitPointType(), nextHopComponents, componentId, infoPointMetricDefinition.getName(), BTPerformanceCounterType.CUSTOM_SUM, customMetricValue, customExitCall.getExitPointDefinition().getId(), exitComponent);
								}
							}
							else if (context.getCurrentExitCall().getExitCallInfo() != null)
							{
								if (infoPointMetricDefinition.getMetricTimeRollupType() == com.alvirel.ee.controller.api.constants.MetricTimeRollupType.@AVERAGE)
								{
									backendCallHandler.reportCustomExitCallCustomMetric(businessTransaction, getExitPointType(), nextHopComponents, context.getCurrentExitCall().getExitCallInfo(), infoPointMetricDefinition.getName(), BTPerformanceCounterType.CUSTOM_AVERAGE, customMetricValue, customExitCall.getExitPointDefinition().getId(), exitComponent);
								}
								else
								{
									backendCallHandler.reportCustomExitCallCustomMetric(businessTransaction, getExitPointType(), nextHopComponents, context.getCurrentExitCall().getExitCallInfo(), infoPointMetricDefinition.getName(), BTPerformanceCounterType.CUSTOM_SUM, customMetricValue, customExitCall.getExitPointDefinition().getId(), exitComponent);
								}
							}
						}
						catch (System.FormatException)
						{
							logger.Warn($"Custom Exit point custom metric returned invalid value, has to be numeric - Returned value[{returnedString}]");
						}
					}
				}
			}

		}

		public override int getPriority()
		{
			return 6002;
		}

		protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor fastInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			CurrentExitCall currentExitCall = null;
			// Walks the rules matching this transformation id and considers only those carrying an
			// ExitPointRuleContext. The first rule that yields an exit call wins, and a missing
			// definition stops the search at once with null, even if later rules remain.
			foreach (TransformationRule transformationRule in customExitPointDefinitionManager.getTransformationInfo(transformationId).getMatchingTransformationRules())
			{
				ATransformationRuleContext proposedContext = transformationRule.getTransformationRuleContext();

				if (proposedContext is ExitPointRuleContext)
				{
					ExitPointRuleContext ruleContext = (ExitPointRuleContext) proposedContext;
					CustomExitPointDefinition exitPointDefinition = customExitPointDefinitionManager.getCustomExitPointDefinitionForId(ruleContext.getExitPointID());
					string exitPointType = ruleContext.getExitPointType();


					if (exitPointDefinition == null)
					{
						// Should never reach here - if it has got here, BCI has gone wrong
						return null;
					}
					currentExitCall = createCurrentExitCall(btContext, fastInterceptor, invokedObject, className, methodName, paramValues, transformationId, exitPointDefinition, exitPointType);
					if (currentExitCall != null)
					{
						break;
					}
				}
			}
			return currentExitCall;

		}

		protected internal virtual CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor fastInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId, CustomExitPointDefinition exitPointDefinition, string exitPointType)
		{
			// A disabled type yields no exit call, so nothing is tracked for this invocation.
			if (checkIfDisabled(btContext, exitPointType))
			{
				return null;
			}

			// A rule with no type falls back to the name of this interceptor's exit point type,
			// CUSTOM; the disabled check above has already passed for that null type.
			if (exitPointType == null)
			{
				TransactionExitPointType? exitPointT = getExitPointType();
				exitPointType = EnumHelper.getName<TransactionExitPointType>((int)exitPointT.Value, exitPointT);
			}
			// Match the actual method signature, create exit call if match
			if (InstrumentationPointUtil.matchMethod(exitPointDefinition.getInstrumentationPoint().getMethodDefinition(), invokedObject, className, methodName, paramValues, null, null))
			{
				// The exit call is created only when the invocation also matches the definition's
				// method definition; otherwise null lets the caller try the next rule.
				return new CustomCurrentExitCall(fastInterceptor, exitPointDefinition, exitPointType, transformationId);
			}
			return null;
		}

		private bool checkIfDisabled(IBTContext btContext, string exitPointType)
		{
			// A null type is never treated as disabled. When custom monitoring is off for the type
			// and the current transaction has snapshots enabled, the call is disabled only if
			// custom snapshots are also off for that type; without such a transaction it is
			// disabled outright.
			if (exitPointType == null)
			{
				return false;
			}
			if (txMonitor.getExitCallMonitoringConfig().disableCustomMonitoring(exitPointType))
			{
				if ((btContext != null) && (btContext.getCurrentTransaction() != null) && btContext.getCurrentTransaction().isSnapshotEnabled())
				{
					if (txMonitor.getExitCallMonitoringConfig().disableCustomSnapshots(exitPointType))
					{
						return true;
					}
				}
				else
				{
					logger.Trace($"Exit call monitoring disabled for [{getExitPointType()}]");
					return true;
				}
			}
			return false;
		}

		public override int getInterceptorId()
		{
			// The id comes from the shared fast-interceptor registry, not from a value held by
			// this class.
			return FastInterceptorClassRegistry.getCustomExitPointInterceptorId();
		}

	}

}
