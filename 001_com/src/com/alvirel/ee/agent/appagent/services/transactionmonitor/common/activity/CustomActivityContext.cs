/*
 * Holds the settings for one custom activity instrumentation rule: on/off state and priority,
 * where to read a correlation payload from (payload pointer, access type and method, field name,
 * parameter types, header key), validator configs, naming rules, exit identifiers and an optional
 * link to another context. Defaults come partly from field initializers and partly from the
 * parameterless constructor, which the factories in CustomActivityContextHelper build on before
 * overwriting fields through setters. Equality and hashing are supplied through the _equals and
 * _hashCode overrides of ATransformationRuleContext. The hash is cached on first use, so every
 * setter call has to happen before the context is hashed.
 */
using System;

using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
	public class CustomActivityContext : ATransformationRuleContext
	{
		private bool enabled;
		private int priority;
		private MethodInvocationDataGathererConfig payloadPointerConfig;
		private bool inProcess;
		private bool applyInstrumentationOnMethodEnd;

		private Type[] paramClasses;
		/// <summary>
		/// Assigned both here and in the parameterless constructor; the naming-rules constructor
		/// gets its header key from this initializer alone.
		/// </summary>
		private string headerKey = "ralbevelheader";
		private string accessMethod;
		private bool identifyTransaction;
		private string accessType;
		private string fieldName;
		private bool doNotResolve;
		/// <summary>
		/// Defaults to true; among the helper factories only createCustomActivityContext changes
		/// it.
		/// </summary>
		private bool consumePayloadOnLookup = true;
		private CustomActivityNamingRule[] namingRules;
		private ValidatorConfig instrumentationPointValidatorConfig;
		private string activityType;
		private ValidatorConfig correlationPointValidatorConfig;
		private MethodInvocationDataGathererConfig pointerToPayloadCollection;
		/// <summary>
		/// Stored as the enum constant's name, not as the enum value; getKeyComparisonType parses
		/// it back on each call, while _hashCode and _equals use the string itself.
		/// </summary>
		private string keyComparisonType = EnumHelper.getNameForEnumConstant(KeyComparison.BY_REFERENCE);
		/// <summary>
		/// Stays -1 unless set; createConsumerPojoContext is the helper factory that copies a
		/// timeout here from the correlation configuration.
		/// </summary>
		private long autoPurgeTimeoutValue = -1;
		private MethodInvocationDataGathererConfig[] exitIdentifiers;
		private bool usePayloadForExitCallNaming;

		public virtual bool isUsePayloadForExitCallNaming()
		{
			return usePayloadForExitCallNaming;
		}

		public virtual void setUsePayloadForExitCallNaming(bool usePayloadForExitIdentifiers)
		{
			this.usePayloadForExitCallNaming = usePayloadForExitIdentifiers;
		}

		public virtual MethodInvocationDataGathererConfig[] getExitIdentifiers()
		{
			return exitIdentifiers;
		}

		public virtual void setExitIdentifiers(MethodInvocationDataGathererConfig[] exitIdentifiers)
		{
			this.exitIdentifiers = exitIdentifiers;
		}

		/// <summary>
		/// Ties this context to another one; createConsumerPojoContext points a consumer context at
		/// the POJO context it was built for. It is passed to both the hash and the equality
		/// helpers like the other reference fields.
		/// </summary>
		private CustomActivityContext linkedContext;

		/// <summary>
		/// Sets the defaults the helper factories start from: enabled, priority 0 and access type
		/// "method", which makes hasPayloadOperationConfig true until the access type is replaced
		/// or cleared.
		/// </summary>
		public CustomActivityContext()
		{
			applyInstrumentationOnMethodEnd = false;
			inProcess = false;
			headerKey = "ralbevelheader";
			enabled = true;
			priority = 0;
			accessType = "method";
		}


		public virtual string getFieldName()
		{
			return fieldName;
		}

		public virtual void setFieldName(string fieldName)
		{
			this.fieldName = fieldName;
		}


		/// <summary>
		/// Does not chain to the parameterless constructor, so here enabled stays false and
		/// accessType stays null, which makes hasPayloadOperationConfig false; only the field
		/// initializers (header key, consume-on-lookup, key comparison and purge timeout) apply.
		/// </summary>
		public CustomActivityContext(CustomActivityNamingRule[] namingRules)
		{
			this.namingRules = namingRules;
		}

		public virtual bool shouldConsumePayloadOnLookup()
		{
			return consumePayloadOnLookup;
		}

		/// <summary>
		/// Parses the stored name on every call; the return type is nullable, so callers have to
		/// handle a missing value.
		/// </summary>
		public virtual KeyComparison? getKeyComparisonType()
		{
			return EnumHelper.getEnum<KeyComparison>(typeof(KeyComparison), keyComparisonType);
		}

		public virtual void setConsumePayloadOnLookup(bool shouldConsume)
		{
			this.consumePayloadOnLookup = shouldConsume;
		}

		/// <summary>
		/// Stores the text form of the value; getKeyComparisonType later parses that text back by
		/// name.
		/// </summary>
		public virtual void setKeyComparisonType(KeyComparison? comparisonType)
		{
			this.keyComparisonType = Convert.ToString(comparisonType);
		}

		public virtual bool isDoNotResolve()
		{
			return doNotResolve;
		}

		public virtual void setDoNotResolve(bool doNotResolve)
		{
			this.doNotResolve = doNotResolve;
		}

		/// <summary>
		/// True whenever any access type is set: the parameterless constructor's "method" default
		/// makes it true, and createCustomActivityContext clears the access type to make it false.
		/// </summary>
		public virtual bool hasPayloadOperationConfig()
		{
			return accessType != null;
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

		public virtual MethodInvocationDataGathererConfig getPayloadPointerConfig()
		{
			return payloadPointerConfig;
		}

		public virtual void setPayloadPointerConfig(MethodInvocationDataGathererConfig payloadPointerConfig)
		{
			this.payloadPointerConfig = payloadPointerConfig;
		}

		public virtual bool isInProcess()
		{
			return inProcess;
		}

		public virtual void setInProcess(bool inProcess)
		{
			this.inProcess = inProcess;
		}

		public virtual bool isApplyInstrumentationOnMethodEnd()
		{
			return applyInstrumentationOnMethodEnd;
		}

		public virtual void setApplyInstrumentationOnMethodEnd(bool applyInstrumentationOnMethodEnd)
		{
			this.applyInstrumentationOnMethodEnd = applyInstrumentationOnMethodEnd;
		}

		public virtual string getHeaderKey()
		{
			return headerKey;
		}

		public virtual void setHeaderKey(string headerKey)
		{
			this.headerKey = headerKey;
		}

		public virtual void setParamClasses(Type[] paramClasses)
		{
			this.paramClasses = paramClasses;
		}

		public virtual Type[] getParamClasses()
		{
			return paramClasses;
		}

		public virtual string getAccessMethod()
		{
			return accessMethod;
		}

		public virtual void setAccessMethod(string accessMethod)
		{
			this.accessMethod = accessMethod;
		}

		public virtual bool isIdentifyTransaction()
		{
			return identifyTransaction;
		}

		public virtual void setIdentifyTransaction(bool identifyTransaction)
		{
			this.identifyTransaction = identifyTransaction;
		}

		public virtual void setAccessType(string accessType)
		{
			this.accessType = accessType;
		}

		public virtual string getAccessType()
		{
			return accessType;
		}

		public virtual CustomActivityNamingRule[] getNamingRules()
		{
			return namingRules;
		}

		public virtual void setNamingRules(CustomActivityNamingRule[] namingRules)
		{
			this.namingRules = namingRules;
		}

		public virtual ValidatorConfig getInstrumentationPointValidatorConfig()
		{
			return instrumentationPointValidatorConfig;
		}

		public virtual void setInstrumentationPointValidatorConfig(ValidatorConfig instrumentationValidatorConfig)
		{
			this.instrumentationPointValidatorConfig = instrumentationValidatorConfig;
		}

		public virtual string getActivityType()
		{
			return activityType;
		}

		public virtual void setActivityType(string activityType)
		{
			this.activityType = activityType;
		}

		public virtual ValidatorConfig getCorrelationPointValidatorConfig()
		{
			return correlationPointValidatorConfig;
		}

		public virtual void setCorrelationPointValidatorConfig(ValidatorConfig correlationPointValidatorConfig)
		{
			this.correlationPointValidatorConfig = correlationPointValidatorConfig;
		}

		public virtual MethodInvocationDataGathererConfig getPointerToPayloadCollection()
		{
			return pointerToPayloadCollection;
		}


		public virtual void setPointerToPayloadCollection(MethodInvocationDataGathererConfig pointerToPayloadCollection)
		{
			this.pointerToPayloadCollection = pointerToPayloadCollection;
		}

		public virtual void setLinkedContext(CustomActivityContext linkedContext)
		{
			this.linkedContext = linkedContext;
		}

		public virtual CustomActivityContext getLinkedContext()
		{
			return linkedContext;
		}

		public virtual long getAutoPurgeTimeoutValue()
		{
			return autoPurgeTimeoutValue;
		}

		public virtual void setAutoPurgeTimeoutValue(long autoPurgeTimeoutValue)
		{
			this.autoPurgeTimeoutValue = autoPurgeTimeoutValue;
		}

		/// <summary>
		/// Both cache fields are volatile and hashValue is written before the flag, so a thread
		/// that reads the flag as true also sees the stored hash; two threads may both compute it
		/// at the same time.
		/// </summary>
		private volatile int hashValue;
		private volatile bool hashValueDetermined;

		/// <summary>
		/// Builds the hash once by XOR-ing several grouped field hashes with the three array
		/// hashes, then returns the cached number on every later call, so a setter called after the
		/// first hash no longer changes it. headerKey, payloadPointerConfig and
		/// autoPurgeTimeoutValue are left out of the hash; _equals still compares them, so equal
		/// contexts still get equal hashes.
		/// </summary>
		protected internal override int _hashCode()
		{
			if (!hashValueDetermined)
			{
				int hashCode = HashCodeUtil.calculateHashCode2(Convert.ToBoolean(enabled), Convert.ToInt32(priority));
				hashCode ^= HashCodeUtil.calculateHashCode3(Convert.ToBoolean(inProcess), Convert.ToBoolean(applyInstrumentationOnMethodEnd), Convert.ToBoolean(identifyTransaction));
				hashCode ^= HashCodeUtil.calculateHashCode4(Convert.ToBoolean(doNotResolve), Convert.ToBoolean(consumePayloadOnLookup), keyComparisonType, Convert.ToBoolean(usePayloadForExitCallNaming));
				hashCode ^= HashCodeUtil.calculateHashCode4(accessMethod, accessType, fieldName, instrumentationPointValidatorConfig);
				hashCode ^= HashCodeUtil.calculateHashCode4(activityType, correlationPointValidatorConfig, pointerToPayloadCollection, linkedContext);
				hashCode ^= HashCodeUtil.calculateHashCodeForArray(paramClasses);
				hashCode ^= HashCodeUtil.calculateHashCodeForArray(namingRules);
				hashCode ^= HashCodeUtil.calculateHashCodeForArray(exitIdentifiers);
				hashValue = hashCode;
				hashValueDetermined = true;
			}
			return hashValue;
		}

		/// <summary>
		/// Casts without a type check, so an argument of another context type throws
		/// InvalidCastException. Returns true only when every field matches: primitives and the
		/// key-comparison name by ==, reference fields through safeCompareObjects and arrays
		/// through safeCompareArrays, including the fields the hash leaves out.
		/// </summary>
		protected internal override bool _equals(ATransformationRuleContext o)
		{
			CustomActivityContext other = (CustomActivityContext)o;
			if (enabled == other.enabled && priority == other.priority && inProcess == other.inProcess && applyInstrumentationOnMethodEnd == other.applyInstrumentationOnMethodEnd && identifyTransaction == other.identifyTransaction && doNotResolve == other.doNotResolve && consumePayloadOnLookup == other.consumePayloadOnLookup && keyComparisonType == other.keyComparisonType && usePayloadForExitCallNaming == other.usePayloadForExitCallNaming && autoPurgeTimeoutValue == other.autoPurgeTimeoutValue && EqualsUtil.safeCompareObjects(payloadPointerConfig, other.payloadPointerConfig) && EqualsUtil.safeCompareObjects(headerKey, other.headerKey) && EqualsUtil.safeCompareObjects(accessMethod, other.accessMethod) && EqualsUtil.safeCompareObjects(accessType, other.accessType) && EqualsUtil.safeCompareObjects(fieldName, other.fieldName) && EqualsUtil.safeCompareObjects(instrumentationPointValidatorConfig, other.instrumentationPointValidatorConfig) && EqualsUtil.safeCompareObjects(activityType, other.activityType) && EqualsUtil.safeCompareObjects(correlationPointValidatorConfig, other.correlationPointValidatorConfig) && EqualsUtil.safeCompareObjects(pointerToPayloadCollection, other.pointerToPayloadCollection) && EqualsUtil.safeCompareObjects(linkedContext, other.linkedContext) && EqualsUtil.safeCompareArrays(paramClasses, other.paramClasses) && EqualsUtil.safeCompareArrays(namingRules, other.namingRules) && EqualsUtil.safeCompareArrays(exitIdentifiers, other.exitIdentifiers))
			{
				return true;
			}
			return false;
		}
	}
}
