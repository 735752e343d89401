/*
 * Static factories that turn one ActivityProducerConsumerConfiguration into a
 * CustomActivityContext for a specific producer or consumer role. Most copy the same payload
 * location fields from the configuration's correlation configuration and then set role-specific
 * flags such as inProcess, identifyTransaction, doNotResolve or the exit identifiers. Several
 * derive applyInstrumentationOnMethodEnd by reading the payload pointer config back from the new
 * context. That step must come after setPayloadPointerConfig, and a null payload pointer config
 * makes it throw a NullReferenceException. The public createCustomActivityContext takes its values
 * directly instead of from a configuration.
 */
using System;

using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{

	/// <summary>
	///Use this Helper Class to create the different types of context information required by this Service   
	/// </summary>
	public abstract class CustomActivityContextHelper
	{
		/// <summary>
		/// Producer context for in-process correlation: marks it inProcess and takes the activity
		/// type, but unlike createProducerContext leaves doNotResolve at false.
		/// </summary>
		internal static CustomActivityContext createProducerInProcessContext(ActivityProducerConsumerConfiguration producerConfig, CustomActivityNamingRule[] namingRules)
		{
			CustomActivityContext context = new CustomActivityContext();
			context.setNamingRules(namingRules);
			context.setInProcess(true);
			context.setInstrumentationPointValidatorConfig(producerConfig.getInstrumentationPointValidatorConfig());
			context.setPayloadPointerConfig(producerConfig.getCorrelationConfiguration().getPayloadPointerConfig());
			// Reads the payload pointer back from the context just set, so this line depends on
			// the call above. Example: gatherer type "RETURN_VALUE_GATHERER_TYPE" gives true, so
			// the payload is taken when the method ends; any other type gives false.
			context.setApplyInstrumentationOnMethodEnd("RETURN_VALUE_GATHERER_TYPE".Equals(context.getPayloadPointerConfig().getGathererType()));
			context.setCorrelationPointValidatorConfig(producerConfig.getCorrelationConfiguration().getCorrelationPointValidatorConfig());
			context.setAccessMethod(producerConfig.getCorrelationConfiguration().getAccessMethod());
			context.setAccessType(producerConfig.getCorrelationConfiguration().getAccessType());
			context.setParamClasses(producerConfig.getCorrelationConfiguration().getParamClasses());
			context.setFieldName(producerConfig.getCorrelationConfiguration().getFieldName());
			context.setHeaderKey(producerConfig.getCorrelationConfiguration().getHeaderKey());
			context.setActivityType(producerConfig.getActivityType());
			return context;
		}


		/// <summary>
		/// Split-exit producer: the only factory that copies exit identifiers, the exit-call naming
		/// flag and the payload collection pointer. It sets no naming rules and leaves
		/// applyInstrumentationOnMethodEnd at its false default whatever the gatherer type, so a
		/// null payload pointer config does not throw here.
		/// </summary>
		internal static CustomActivityContext createProducerSplitExitContext(ActivityProducerConsumerConfiguration producerConfig)
		{
			CustomActivityContext context = new CustomActivityContext();
			context.setInstrumentationPointValidatorConfig(producerConfig.getInstrumentationPointValidatorConfig());
			context.setExitIdentifiers(producerConfig.getExitIdentifiers());
			context.setUsePayloadForExitCallNaming(producerConfig.isUsePayloadForExitCallNaming());
			context.setDoNotResolve(producerConfig.isDoNotResolve());
			context.setPointerToPayloadCollection(producerConfig.getPointerToPayloadCollection());
			context.setPayloadPointerConfig(producerConfig.getCorrelationConfiguration().getPayloadPointerConfig());
			context.setCorrelationPointValidatorConfig(producerConfig.getCorrelationConfiguration().getCorrelationPointValidatorConfig());
			context.setAccessMethod(producerConfig.getCorrelationConfiguration().getAccessMethod());
			context.setAccessType(producerConfig.getCorrelationConfiguration().getAccessType());
			context.setParamClasses(producerConfig.getCorrelationConfiguration().getParamClasses());
			context.setFieldName(producerConfig.getCorrelationConfiguration().getFieldName());
			context.setHeaderKey(producerConfig.getCorrelationConfiguration().getHeaderKey());
			context.setActivityType(producerConfig.getActivityType());
			return context;
		}

		/// <summary>
		/// Same as createProducerContext except that the instrumentation point validator config is
		/// not copied and stays null.
		/// </summary>
		internal static CustomActivityContext createProducerExitPointDefinitionContext(ActivityProducerConsumerConfiguration producerConfig, CustomActivityNamingRule[] namingRules)
		{
			CustomActivityContext context = new CustomActivityContext();
			context.setNamingRules(namingRules);
			context.setPayloadPointerConfig(producerConfig.getCorrelationConfiguration().getPayloadPointerConfig());
			context.setApplyInstrumentationOnMethodEnd("RETURN_VALUE_GATHERER_TYPE".Equals(context.getPayloadPointerConfig().getGathererType()));
			context.setCorrelationPointValidatorConfig(producerConfig.getCorrelationConfiguration().getCorrelationPointValidatorConfig());
			context.setAccessMethod(producerConfig.getCorrelationConfiguration().getAccessMethod());
			context.setAccessType(producerConfig.getCorrelationConfiguration().getAccessType());
			context.setParamClasses(producerConfig.getCorrelationConfiguration().getParamClasses());
			context.setFieldName(producerConfig.getCorrelationConfiguration().getFieldName());
			context.setHeaderKey(producerConfig.getCorrelationConfiguration().getHeaderKey());
			context.setDoNotResolve(producerConfig.isDoNotResolve());
			context.setActivityType(producerConfig.getActivityType());
			return context;
		}

		/// <summary>
		/// Plain producer context: copies the instrumentation point validator, the correlation
		/// payload fields, doNotResolve and the activity type, and sets
		/// applyInstrumentationOnMethodEnd from the gatherer type.
		/// </summary>
		internal static CustomActivityContext createProducerContext(ActivityProducerConsumerConfiguration producerConfig, CustomActivityNamingRule[] namingRules)
		{
			CustomActivityContext context = new CustomActivityContext();
			context.setNamingRules(namingRules);
			context.setInstrumentationPointValidatorConfig(producerConfig.getInstrumentationPointValidatorConfig());
			context.setPayloadPointerConfig(producerConfig.getCorrelationConfiguration().getPayloadPointerConfig());
			context.setApplyInstrumentationOnMethodEnd("RETURN_VALUE_GATHERER_TYPE".Equals(context.getPayloadPointerConfig().getGathererType()));
			context.setCorrelationPointValidatorConfig(producerConfig.getCorrelationConfiguration().getCorrelationPointValidatorConfig());
			context.setAccessMethod(producerConfig.getCorrelationConfiguration().getAccessMethod());
			context.setAccessType(producerConfig.getCorrelationConfiguration().getAccessType());
			context.setParamClasses(producerConfig.getCorrelationConfiguration().getParamClasses());
			context.setFieldName(producerConfig.getCorrelationConfiguration().getFieldName());
			context.setHeaderKey(producerConfig.getCorrelationConfiguration().getHeaderKey());
			context.setDoNotResolve(producerConfig.isDoNotResolve());
			context.setActivityType(producerConfig.getActivityType());
			return context;
		}

		/// <summary>
		/// Consumer context that also copies identifyTransaction; it matches
		/// createConsumerInProcessContext except for the inProcess flag, which stays false here. No
		/// activity type or doNotResolve is copied.
		/// </summary>
		internal static CustomActivityContext createConsumerProcessedInLoopContext(ActivityProducerConsumerConfiguration consumerConfig, CustomActivityNamingRule[] namingRules)
		{
			CustomActivityContext context = new CustomActivityContext();
			context.setNamingRules(namingRules);
			context.setInstrumentationPointValidatorConfig(consumerConfig.getInstrumentationPointValidatorConfig());
			context.setPayloadPointerConfig(consumerConfig.getCorrelationConfiguration().getPayloadPointerConfig());
			context.setCorrelationPointValidatorConfig(consumerConfig.getCorrelationConfiguration().getCorrelationPointValidatorConfig());
			context.setAccessMethod(consumerConfig.getCorrelationConfiguration().getAccessMethod());
			context.setAccessType(consumerConfig.getCorrelationConfiguration().getAccessType());
			context.setParamClasses(consumerConfig.getCorrelationConfiguration().getParamClasses());
			context.setFieldName(consumerConfig.getCorrelationConfiguration().getFieldName());
			context.setHeaderKey(consumerConfig.getCorrelationConfiguration().getHeaderKey());
			context.setApplyInstrumentationOnMethodEnd("RETURN_VALUE_GATHERER_TYPE".Equals(context.getPayloadPointerConfig().getGathererType()));
			context.setIdentifyTransaction(consumerConfig.isIdentifyTransaction());
			return context;
		}

		/// <summary>
		/// Same field set as createConsumerProcessedInLoopContext plus inProcess set to true.
		/// </summary>
		internal static CustomActivityContext createConsumerInProcessContext(ActivityProducerConsumerConfiguration consumerConfig, CustomActivityNamingRule[] namingRules)
		{
			CustomActivityContext context = new CustomActivityContext();
			context.setNamingRules(namingRules);
			context.setInProcess(true);
			context.setInstrumentationPointValidatorConfig(consumerConfig.getInstrumentationPointValidatorConfig());
			context.setPayloadPointerConfig(consumerConfig.getCorrelationConfiguration().getPayloadPointerConfig());
			context.setCorrelationPointValidatorConfig(consumerConfig.getCorrelationConfiguration().getCorrelationPointValidatorConfig());
			context.setAccessMethod(consumerConfig.getCorrelationConfiguration().getAccessMethod());
			context.setAccessType(consumerConfig.getCorrelationConfiguration().getAccessType());
			context.setParamClasses(consumerConfig.getCorrelationConfiguration().getParamClasses());
			context.setFieldName(consumerConfig.getCorrelationConfiguration().getFieldName());
			context.setHeaderKey(consumerConfig.getCorrelationConfiguration().getHeaderKey());
			context.setApplyInstrumentationOnMethodEnd("RETURN_VALUE_GATHERER_TYPE".Equals(context.getPayloadPointerConfig().getGathererType()));
			context.setIdentifyTransaction(consumerConfig.isIdentifyTransaction());
			return context;
		}

		/// <summary>
		/// Carries only naming rules and the instrumentation point validator. accessType keeps the
		/// constructor's "method" default, so hasPayloadOperationConfig still reports true even
		/// though no payload pointer is set.
		/// </summary>
		internal static CustomActivityContext createConsumerDemarcatorContext(ActivityProducerConsumerConfiguration consumerConfig, CustomActivityNamingRule[] namingRules)
		{
			CustomActivityContext context = new CustomActivityContext();
			context.setNamingRules(namingRules);
			context.setInstrumentationPointValidatorConfig(consumerConfig.getInstrumentationPointValidatorConfig());
			return context;
		}

		/// <summary>
		/// Same as createConsumerReadStartTransactionContext except that identifyTransaction is not
		/// copied and stays false.
		/// </summary>
		internal static CustomActivityContext createConsumerInitTransactionContext(ActivityProducerConsumerConfiguration consumerConfig, CustomActivityNamingRule[] namingRules)
		{
			CustomActivityContext context = new CustomActivityContext();
			context.setNamingRules(namingRules);
			context.setInstrumentationPointValidatorConfig(consumerConfig.getInstrumentationPointValidatorConfig());
			context.setPayloadPointerConfig(consumerConfig.getCorrelationConfiguration().getPayloadPointerConfig());
			context.setCorrelationPointValidatorConfig(consumerConfig.getCorrelationConfiguration().getCorrelationPointValidatorConfig());
			context.setAccessMethod(consumerConfig.getCorrelationConfiguration().getAccessMethod());
			context.setAccessType(consumerConfig.getCorrelationConfiguration().getAccessType());
			context.setParamClasses(consumerConfig.getCorrelationConfiguration().getParamClasses());
			context.setFieldName(consumerConfig.getCorrelationConfiguration().getFieldName());
			context.setHeaderKey(consumerConfig.getCorrelationConfiguration().getHeaderKey());
			context.setApplyInstrumentationOnMethodEnd("RETURN_VALUE_GATHERER_TYPE".Equals(context.getPayloadPointerConfig().getGathererType()));
			return context;
		}

		/// <summary>
		/// Returns a new consumer context but also changes the POJO context passed in. If that POJO
		/// context was already hashed, its cached hash does not reflect the change.
		/// </summary>
		internal static CustomActivityContext createConsumerPojoContext(CustomActivityContext pojoActivityContext, ActivityProducerConsumerConfiguration consumerConfig, CustomActivityNamingRule[] namingRules)
		{
			// The POJO context gets the consumer's top-level instrumentation validator, while the
			// new context below takes the validator from the correlation configuration, so the two
			// contexts validate different points.
			pojoActivityContext.setInstrumentationPointValidatorConfig(consumerConfig.getInstrumentationPointValidatorConfig());
			CustomActivityContext context = new CustomActivityContext();
			context.setNamingRules(namingRules);
			// The link is set before the context is returned and hashed, so the linked POJO
			// context counts in this context's equality and hash.
			context.setLinkedContext(pojoActivityContext);
			context.setInstrumentationPointValidatorConfig(consumerConfig.getCorrelationConfiguration().getInstrumentationPointValidatorConfig());
			context.setPayloadPointerConfig(consumerConfig.getCorrelationConfiguration().getPayloadPointerConfig());
			context.setCorrelationPointValidatorConfig(consumerConfig.getCorrelationConfiguration().getCorrelationPointValidatorConfig());
			context.setAccessMethod(consumerConfig.getCorrelationConfiguration().getAccessMethod());
			context.setAccessType(consumerConfig.getCorrelationConfiguration().getAccessType());
			context.setParamClasses(consumerConfig.getCorrelationConfiguration().getParamClasses());
			context.setFieldName(consumerConfig.getCorrelationConfiguration().getFieldName());
			context.setHeaderKey(consumerConfig.getCorrelationConfiguration().getHeaderKey());
			// The only factory that sets a purge timeout; every other context keeps the -1
			// default.
			context.setAutoPurgeTimeoutValue(consumerConfig.getCorrelationConfiguration().getCrcAutoPurgeTimeout());
			context.setApplyInstrumentationOnMethodEnd("RETURN_VALUE_GATHERER_TYPE".Equals(context.getPayloadPointerConfig().getGathererType()));
			return context;
		}

		/// <summary>
		/// Consumer context for the read-and-start step: the correlation payload fields,
		/// identifyTransaction and the gatherer-derived method-end flag, with inProcess left false.
		/// </summary>
		internal static CustomActivityContext createConsumerReadStartTransactionContext(ActivityProducerConsumerConfiguration consumerConfig, CustomActivityNamingRule[] namingRules)
		{
			CustomActivityContext context = new CustomActivityContext();
			context.setNamingRules(namingRules);
			context.setInstrumentationPointValidatorConfig(consumerConfig.getInstrumentationPointValidatorConfig());
			context.setPayloadPointerConfig(consumerConfig.getCorrelationConfiguration().getPayloadPointerConfig());
			context.setCorrelationPointValidatorConfig(consumerConfig.getCorrelationConfiguration().getCorrelationPointValidatorConfig());
			context.setAccessMethod(consumerConfig.getCorrelationConfiguration().getAccessMethod());
			context.setAccessType(consumerConfig.getCorrelationConfiguration().getAccessType());
			context.setParamClasses(consumerConfig.getCorrelationConfiguration().getParamClasses());
			context.setFieldName(consumerConfig.getCorrelationConfiguration().getFieldName());
			context.setHeaderKey(consumerConfig.getCorrelationConfiguration().getHeaderKey());
			context.setApplyInstrumentationOnMethodEnd("RETURN_VALUE_GATHERER_TYPE".Equals(context.getPayloadPointerConfig().getGathererType()));
			context.setIdentifyTransaction(consumerConfig.isIdentifyTransaction());
			return context;
		}

		/// <summary>
		/// Builds a context from explicit values rather than from a producer or consumer
		/// configuration. Among these factories it is the only one that sets
		/// consumePayloadOnLookup, so all others keep the true default.
		/// </summary>
		public static CustomActivityContext createCustomActivityContext(MethodInvocationDataGathererConfig dataGathererConfig, bool consumePayloadOnLookup, bool applyInstrumentationOnMethodEnd, ValidatorConfig validatorConfig)
		{
			CustomActivityContext context = new CustomActivityContext();
			context.setPayloadPointerConfig(dataGathererConfig);
			context.setInstrumentationPointValidatorConfig(validatorConfig);
			// Clears the constructor's "method" default so hasPayloadOperationConfig returns false
			// for this context.
			context.setAccessType(null);
			context.setConsumePayloadOnLookup(consumePayloadOnLookup);
			context.setApplyInstrumentationOnMethodEnd(applyInstrumentationOnMethodEnd);
			return context;
		}
	}
}
