/*
 * Holds the settings for one activity producer or consumer point: whether it is on, its priority,
 * the method to instrument and the validator for that point, a correlation configuration, exit
 * point and payload gatherer settings, and a set of boolean flags. Each method except isAsync is a
 * plain getter or setter over a single field. They do no checks and need no call order. isAsync is
 * the only derived value, and it is read from activityType. The class extends
 * ASubHierarchicalConfigObject and implements RalbevelSerializable and Serializable.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Utils.Wrappers;
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity
{

	public class ActivityProducerConsumerConfiguration : ASubHierarchicalConfigObject, RalbevelSerializable, Serializable
	{

		private const long serialVersionUID = 1L;

		/// <summary>
		/// Starts true, so a new configuration is active until setEnabled(false) is called;
		/// priority, by contrast, starts at 0.
		/// </summary>
		private bool enabled = true;
		private int priority;

		private POJOMethodDefinition instrumentationConfig;
		private ValidatorConfig instrumentationPointValidatorConfig;
		/// <summary>
		/// Nested configuration objects such as this one are kept by reference and not copied, so
		/// edits to the passed object after a setter call show through this configuration.
		/// </summary>
		private CorrelationConfiguration correlationConfiguration;

		private bool activityProducer;

		private bool activityProcessedInLoop = false;

		/// <summary>
		/// Stored as given with no check; isAsync derives its result from it, so the value set here
		/// also decides whether the configuration counts as asynchronous.
		/// </summary>
		private string activityType;

		private CustomExitPointDefinition exitPointDefinition;

		/// <summary>
		/// Marked Obsolete yet still read and written through isApplyInstrumentationOnMethodEnd and
		/// setApplyInstrumentationOnMethodEnd; it starts false.
		/// </summary>
		[Obsolete]
		private bool applyInstrumentationOnMethodEnd = false;

		private bool identifyTransaction;

		private bool inProcess;

		private bool doNotResolve;

		private bool activityDemarcator;

		private MethodInvocationDataGathererConfig pointerToPayloadCollection;

		private bool pojoEntry;


		/// <summary>
		/// setExitIdentifiers stores the caller's array reference and getExitIdentifiers returns
		/// that same array, so element changes made after setting are seen here; null until set.
		/// </summary>
		private MethodInvocationDataGathererConfig[] exitIdentifiers;

		private bool splitExit;

		private bool usePayloadForExitCallNaming;

		public virtual bool isUsePayloadForExitCallNaming()
		{
			return usePayloadForExitCallNaming;
		}

		public virtual void setUsePayloadForExitCallNaming(bool usePayloadForExitCallNaming)
		{
			this.usePayloadForExitCallNaming = usePayloadForExitCallNaming;
		}


		public virtual MethodInvocationDataGathererConfig[] getExitIdentifiers()
		{
			return exitIdentifiers;
		}

		public virtual void setExitIdentifiers(MethodInvocationDataGathererConfig[] exitIdentifiers)
		{
			this.exitIdentifiers = exitIdentifiers;
		}


		public virtual bool isPojoEntry()
		{
			return pojoEntry;
		}

		public virtual void setPojoEntry(bool pojoEntry)
		{
			this.pojoEntry = pojoEntry;
		}


		public virtual MethodInvocationDataGathererConfig getPointerToPayloadCollection()
		{
			return pointerToPayloadCollection;
		}

		public virtual void setPointerToPayloadCollection(MethodInvocationDataGathererConfig pointerToPayloadCollection)
		{
			this.pointerToPayloadCollection = pointerToPayloadCollection;
		}


		public virtual bool isActivityDemarcator()
		{
			return activityDemarcator;
		}

		public virtual void setActivityDemarcator(bool activityDemarcator)
		{
			this.activityDemarcator = activityDemarcator;
		}


		public virtual ValidatorConfig getInstrumentationPointValidatorConfig()
		{
			return instrumentationPointValidatorConfig;
		}

		public virtual void setInstrumentationPointValidatorConfig(ValidatorConfig instrumentationPointValidatorConfig)
		{
			this.instrumentationPointValidatorConfig = instrumentationPointValidatorConfig;
		}


		public virtual bool isDoNotResolve()
		{
			return doNotResolve;
		}

		public virtual void setDoNotResolve(bool doNotResolve)
		{
			this.doNotResolve = doNotResolve;
		}


		public virtual bool isInProcess()
		{
			return inProcess;
		}

		public virtual void setInProcess(bool inProcess)
		{
			this.inProcess = inProcess;
		}


		public virtual bool isIdentifyTransaction()
		{
			return identifyTransaction;
		}

		public virtual void setIdentifyTransaction(bool identifyTransaction)
		{
			this.identifyTransaction = identifyTransaction;
		}


		public virtual CustomExitPointDefinition getExitPointDefinition()
		{
			return exitPointDefinition;
		}

		public virtual void setExitPointDefinition(CustomExitPointDefinition exitPointDefinition)
		{
			this.exitPointDefinition = exitPointDefinition;
		}


		public virtual bool isApplyInstrumentationOnMethodEnd()
		{
			return applyInstrumentationOnMethodEnd;
		}

		public virtual void setApplyInstrumentationOnMethodEnd(bool applyInstrumentationOnMethodEnd)
		{
			this.applyInstrumentationOnMethodEnd = applyInstrumentationOnMethodEnd;
		}

		public virtual string getActivityType()
		{
			return activityType;
		}

		public virtual void setActivityType(string activityType)
		{
			this.activityType = activityType;
		}


		public virtual bool isEnabled()
		{
			return enabled;
		}

		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}


		public virtual int getPriority()
		{
			return priority;
		}

		public virtual void setPriority(int priority)
		{
			this.priority = priority;
		}

		public virtual POJOMethodDefinition getInstrumentationConfig()
		{
			return instrumentationConfig;
		}

		public virtual void setInstrumentationConfig(POJOMethodDefinition instrumentationConfig)
		{
			this.instrumentationConfig = instrumentationConfig;
		}


		public virtual CorrelationConfiguration getCorrelationConfiguration()
		{
			return correlationConfiguration;
		}

		public virtual void setCorrelationConfiguration(CorrelationConfiguration correlationConfiguration)
		{
			this.correlationConfiguration = correlationConfiguration;
		}


		public virtual bool isActivityProducer()
		{
			return activityProducer;
		}

		public virtual void setActivityProducer(bool activityProducer)
		{
			this.activityProducer = activityProducer;
		}

		public virtual bool isActivityProcessedInLoop()
		{
			return activityProcessedInLoop;
		}

		public virtual void setActivityProcessedInLoop(bool activityProcessedInLoop)
		{
			this.activityProcessedInLoop = activityProcessedInLoop;
		}

		public virtual bool isSplitExit()
		{
			return splitExit;
		}

		public virtual void setSplitExit(bool splitExit)
		{
			this.splitExit = splitExit;
		}

		public virtual bool isAsync()
		{
			// True only when activityType is exactly "CUSTOM_ASYNC". The null check comes first so
			// an unset type yields false instead of throwing. The comparison is ordinal and
			// case-sensitive, so "custom_async" also yields false.
			return activityType != null && activityType.Equals("CUSTOM_ASYNC");
		}
	}

}
