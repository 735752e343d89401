/*
 * Holds the setup of a correlation point: an enabled flag, a priority, crcAutoPurgeTimeout, the
 * method to instrument, a payload pointer, two validator configs, and the accessType, types,
 * accessMethod and fieldName strings. The public ACCESS_TYPE_ and TYPE_ constants are not read in
 * this class, and accessType and types are stored exactly as given. Equality and hashing use five
 * fields: enabled, priority, crcAutoPurgeTimeout, instrumentationConfig and payloadPointerConfig.
 * The hash is computed once and cached. Every other member is a plain getter or setter.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using AlviRel.Utils.Wrappers;
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity
{

	public class CorrelationConfiguration : APersistentObject, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		public const string ACCESS_TYPE_FIELD = "field";
		public const string ACCESS_TYPE_METHOD = "method";

		public const string TYPE_STRING = "String";
		public const string TYPE_OBJECT = "Object";

		private bool enabled;

		/// <summary>
		/// Defaults to "ralbevelheader" until set. Like paramClasses, it is marked NonSerialized,
		/// so a serializer that honors the attribute leaves it out.
		/// </summary>
		[NonSerialized]
		private string headerKey = "ralbevelheader";

		/// <summary>
		/// Starts at -1 until setCrcAutoPurgeTimeout is called; the value takes part in both Equals
		/// and GetHashCode.
		/// </summary>
		private long crcAutoPurgeTimeout = -1L;

		private int priority;

		private POJOMethodDefinition instrumentationConfig;

		private MethodInvocationDataGathererConfig payloadPointerConfig;

		private ValidatorConfig instrumentationPointValidatorConfig;

		private string accessType;

		private string[] types;

		[NonSerialized]
		private Type[] paramClasses;

		private string accessMethod;

		private ValidatorConfig correlationPointValidatorConfig;

		public virtual ValidatorConfig getCorrelationPointValidatorConfig()
		{
			return correlationPointValidatorConfig;
		}

		public virtual void setCorrelationPointValidatorConfig(ValidatorConfig correlationPointValidatorConfig)
		{
			this.correlationPointValidatorConfig = correlationPointValidatorConfig;
		}


		public virtual ValidatorConfig getInstrumentationPointValidatorConfig()
		{
			return instrumentationPointValidatorConfig;
		}


		public virtual void setInstrumentationPointValidatorConfig(ValidatorConfig instrumentationPointValidatorConfig)
		{
			this.instrumentationPointValidatorConfig = instrumentationPointValidatorConfig;
		}


		public virtual Type[] getParamClasses()
		{
			return paramClasses;
		}

		public virtual void setParamClasses(Type[] paramClasses)
		{
			this.paramClasses = paramClasses;
		}

		public virtual string getAccessMethod()
		{
			return accessMethod;
		}

		public virtual void setAccessMethod(string accessMethod)
		{
			this.accessMethod = accessMethod;
		}


		public virtual string[] getTypes()
		{
			return types;
		}

		public virtual void setTypes(string[] types)
		{
			this.types = types;
		}

		public virtual POJOMethodDefinition getInstrumentationConfig()
		{
			return instrumentationConfig;
		}


		public virtual void setInstrumentationConfig(POJOMethodDefinition instrumentationConfig)
		{
			this.instrumentationConfig = instrumentationConfig;
		}

		private string fieldName;

		[NonSerialized]
		private volatile int hashValue;

		[NonSerialized]
		private volatile bool hashValueDetermined;

		public virtual MethodInvocationDataGathererConfig getPayloadPointerConfig()
		{
			return payloadPointerConfig;
		}

		public virtual void setPayloadPointerConfig(MethodInvocationDataGathererConfig payloadPointerConfig)
		{
			this.payloadPointerConfig = payloadPointerConfig;
		}


		public virtual string getAccessType()
		{
			return accessType;
		}

		public virtual void setAccessType(string accessType)
		{
			this.accessType = accessType;
		}

		public virtual string getHeaderKey()
		{
			return headerKey;
		}

		public virtual void setHeaderKey(string headerKey)
		{
			this.headerKey = headerKey;
		}

		public virtual int getPriority()
		{
			return priority;
		}

		public virtual void setPriority(int priority)
		{
			this.priority = priority;
		}

		public virtual bool isEnabled()
		{
			return enabled;
		}

		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}

		public virtual void setFieldName(string fieldName)
		{
			this.fieldName = fieldName;
		}

		public virtual string getFieldName()
		{
			return fieldName;
		}

		public virtual long getCrcAutoPurgeTimeout()
		{
			return crcAutoPurgeTimeout;
		}

		public virtual void setCrcAutoPurgeTimeout(long crcAutoPurgeTimeout)
		{
			this.crcAutoPurgeTimeout = crcAutoPurgeTimeout;
		}

		public virtual int getHashValue()
		{
			return hashValue;
		}


		public virtual void setHashValue(int hashValue)
		{
			this.hashValue = hashValue;
		}


		public virtual bool isHashValueDetermined()
		{
			return hashValueDetermined;
		}


		public virtual void setHashValueDetermined(bool hashValueDetermined)
		{
			this.hashValueDetermined = hashValueDetermined;
		}

		public override int GetHashCode()
		{
			// Computed at most once, until setHashValueDetermined(false) is called; the setters
			// don't clear the cache.
			if (!hashValueDetermined)
			{
				// Folds the first four compared fields into one value; the Convert calls return
				// the same values, since the fields already have those types.
				int result = HashCodeUtil.calculateHashCode4(Convert.ToBoolean(enabled), Convert.ToInt32(priority), Convert.ToInt64(crcAutoPurgeTimeout), instrumentationConfig);
				// A null payloadPointerConfig XORs with -1, which flips every bit: a base of 5
				// becomes -6. Fields outside the five, such as fieldName or accessType, never
				// change the hash.
				result = result ^ (payloadPointerConfig != null ? payloadPointerConfig.GetHashCode() : -1);

				hashValue = result;
				hashValueDetermined = true;
			}
			return hashValue;
		}

		public override bool Equals(object o)
		{
			// Identity comes first; after that, only a CorrelationConfiguration or a subtype can
			// match, and null gives false.
			bool result = this == o;

			if (!result)
			{
				if (o is CorrelationConfiguration)
				{
					CorrelationConfiguration rhs = (CorrelationConfiguration) o;
					// Compares the same five fields that GetHashCode uses, so two objects that
					// differ only in headerKey, types, fieldName or a validator config are equal.
					result = enabled == rhs.enabled && priority == rhs.priority && crcAutoPurgeTimeout == rhs.crcAutoPurgeTimeout && EqualsUtil.safeCompareObjects(instrumentationConfig, rhs.instrumentationConfig) && EqualsUtil.safeCompareObjects(payloadPointerConfig, rhs.payloadPointerConfig);
				}
			}
			return result;
		}

	}
}
