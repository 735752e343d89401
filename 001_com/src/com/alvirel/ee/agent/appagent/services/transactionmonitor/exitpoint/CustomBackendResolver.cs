/*
 * Identifies the backend that a custom exit call reaches and builds the properties and display
 * name that describe it. identifyBackendHost is the entry point. It derives a lookup name from the
 * call's data gatherers, stores it on the exit call as the backend name and passes it to the base
 * class's findBackendInfo. The identifying-property, optional-property and display-name overrides
 * all read the exit call's CustomExitPointDefinition. Every override that uses the exit call casts
 * it to CustomCurrentExitCall, so callers must pass that type or get an InvalidCastException. The
 * runtime-value, input-array and old-style cache-key hooks are not supported and return null.
 */
using System;
using System.Text;
using AlviRel.Log;
using AlviRel.Utils.Collections;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
	using IRequestDataStore = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IRequestDataStore;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using MethodInvocationDataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.MethodInvocationDataGathererConfig;
	public class CustomBackendResolver : AFastBackendResolver // extends
	{

		/// <summary>
		/// Key under which the sanitized definition name is stored when it is used as an
		/// identifying property.
		/// </summary>
		public const string NAME = "NAME";
		public const string TYPE = "TYPE";
		/// <summary>
		/// Placeholder stored when a gatherer yields null or throws, so the identifier's key still
		/// appears in the properties.
		/// </summary>
		private const string EMPTY_PROPERTIES = "<null>";
		/// <summary>
		/// Each identifying value is cropped to this many characters before it is stored.
		/// </summary>
		private const int BACKEND_IDENTIFYING_PROPERTY_MAX_LENGTH = 100;

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.CustomBackendResolver");
		private readonly CustomBackendResolverConfiguration configuration;

		private class CustomBackendResolverInstance
		{
			/// <summary>
			/// The singleton is built when the nested class is first accessed, and the CLR runs
			/// that type initializer only once.
			/// </summary>
			public static readonly CustomBackendResolver _instance = new CustomBackendResolver();

		}

		/// <summary>
		/// Use getInstance method
		/// </summary>
		private CustomBackendResolver()
		{
			// The configuration object is captured once, but its prefix flag is read again each
			// time a display name is generated.
			configuration = CustomBackendResolverConfiguration.getInstance();
		}

		public static CustomBackendResolver getInstance()
		{
			return CustomBackendResolverInstance._instance;
		}

		/// <summary>
		/// Not supported for custom backends; it only traces and returns null.
		/// </summary>
		public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject)
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace(" Get runtime value is not supported for this backend resolver.");
			}
			return null;
		}

		protected internal override TransactionExitPointType? getExitPointType()
		{
			return TransactionExitPointType.CUSTOM;
		}

		protected internal override ADMap<string, string> generateOptionalProperties(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall)
		{
			ADHashMap<string, string> metaData = new ADHashMap<string, string>();

			// Copies the exit point type string that the exit call was constructed with.
			metaData.put("exit-point-type", (((CustomCurrentExitCall)exitCall).getExitPointType()));

			return metaData;
		}

		protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall)
		{
			CustomCurrentExitCall customExitCall = (CustomCurrentExitCall)exitCall;
			ADMap<string, string> identifyingProperties = new LinkedHashMap<string, string>();

			if (customExitCall.getExitPointDefinition().getExitPointIdentifiers() != null)
			{
				foreach (MethodInvocationDataGathererConfig methodInvocationDataGathererConfig in customExitCall.getExitPointDefinition().getExitPointIdentifiers())
				{
					string value = null;
					// The exception is kept so the debug log can include it; a failing gatherer
					// does not stop the loop over the other identifiers.
					Exception ex = null;
					try
					{
						value = InstrumentationPointUtil.getDataForMethod(invokedObject, className, methodName, paramValues, returnValue, methodInvocationDataGathererConfig);
					}
					catch (Exception t)
					{
						ex = t;
					}
					if (value == null)
					{
						if (logger.IsDebugEnabled)
						{
							StringBuilder errMessage = new StringBuilder("Data gatherer returned null or threw an exception, backend identification is likely incorrect.  ");
							errMessage.Append("This is usually caused by a custom backend configuration with a split rule, and a getter chain specification that returns a null value.  ");
							errMessage.Append("Method invocation config: ");
							errMessage.Append(methodInvocationDataGathererConfig);
							logger.Debug(ex, errMessage.ToString());
						}
						// Example: an identifier named host whose getter chain returns null is
						// stored as host = "<null>".
						value = EMPTY_PROPERTIES;
					}
					string croppedValue = StringOperations.cropString(value, BACKEND_IDENTIFYING_PROPERTY_MAX_LENGTH);
					// Only non-null cropped values are stored.
					if (croppedValue != null)
					{
						identifyingProperties.put(methodInvocationDataGathererConfig.getName(), croppedValue);

					}
				}
			}

			//If backend request data gatherer is null or no data collected, then use custom exit point name as identifying property
			if (customExitCall.getExitPointDefinition().isUseCustomExitNameAsIdentifier() || identifyingProperties.isEmpty())
			{
				// Because null gatherer results become "<null>", the map is empty only when no
				// identifiers are configured or no cropped value was stored. If the definition has
				// no name, nothing is added, and an empty map can be returned.
				if (customExitCall.getExitPointDefinition().getName() != null)
				{
					// The name is sanitized with '_' as the replacement character, and the exit
					// call records that the definition name was used.
					identifyingProperties.put(NAME, StringOperations.fixNameForMetric(customExitCall.getExitPointDefinition().getName(), '_'));
					customExitCall.setUsingDefinitionNameForIdentifyingProperties(true);
				}
			}
			return identifyingProperties;
		}

		protected internal override string generateDisplayName(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
		{
			// The display name depends on the identifying properties, the exit call and the prefix
			// flag as it stands at the time of the call.
			return GenerateCustomBackendResolverCacheableName.generateCacheableName(identifyingProperties, (CustomCurrentExitCall)exitCall, configuration.isPrependingCustomDefPrefix());
		}

		public override string[] getInputArray()
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace(" Get runtime value is not supported for this backend resolver.");
			}
			return null;
		}

		public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace(" Get runtime value is not supported for this backend resolver.");
			}
			return null;
		}

		/// <summary>
		/// The lookup name is stored on the exit call before the base lookup runs, so getExitName
		/// returns it from then on.
		/// </summary>
		public override void identifyBackendHost(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
		{
			try
			{
				string lookupName = generateLookupName(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall);
				((CustomCurrentExitCall)exitCall).setBackendName(lookupName);

				base.findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, lookupName);
			}
			catch (Exception e)
			{
				// Any failure, including one from a data gatherer in generateLookupName, is logged
				// and swallowed, and the backend name may then stay unset.
				logger.Warn(e, "Error identifying backend host");
			}

		}

		/// <summary>
		/// With no identifiers, the result is the definition name. With one identifier, it is that
		/// identifier's value if that value is not empty. With several, the non-empty values are
		/// joined with no separator, so "db1" and "orders" give "db1orders". If nothing is
		/// collected, the result falls back to the definition name. Unlike
		/// generateIdentifyingProperties, exceptions from getDataForMethod are not caught here.
		/// </summary>
		protected internal virtual string generateLookupName(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall)
		{
			CustomCurrentExitCall customExitCall = (CustomCurrentExitCall)exitCall;
			MethodInvocationDataGathererConfig[] exitPointIdentifiers = customExitCall.getExitPointDefinition().getExitPointIdentifiers();

			if (exitPointIdentifiers == null || exitPointIdentifiers.Length == 0)
			{
				return customExitCall.getExitPointDefinition().getName();
			}

			if (exitPointIdentifiers.Length == 1)
			{
				string dataForMethod = InstrumentationPointUtil.getDataForMethod(invokedObject, className, methodName, paramValues, returnValue, exitPointIdentifiers[0]);
				if (StringOperations.isNotEmpty(dataForMethod))
				{
					return dataForMethod;
				}
			}
			else
			{
				StringBuilder identifierValue = new StringBuilder();
				foreach (MethodInvocationDataGathererConfig exitPointIdentifier in exitPointIdentifiers)
				{
					string exitPointIdentifierValue = InstrumentationPointUtil.getDataForMethod(invokedObject, className, methodName, paramValues, returnValue, exitPointIdentifier);
					if (StringOperations.isNotEmpty(exitPointIdentifierValue))
					{
						identifierValue.Append(exitPointIdentifierValue);
					}
				}
				if (identifierValue.Length > 0)
				{
					return identifierValue.ToString();
				}
			}

			return customExitCall.getExitPointDefinition().getName();
		}
	}

}
