/*
 * Works out the backend identity of a web service exit call, covering its cache key, identifying
 * properties, display name and per-option runtime values. Every method that receives a
 * CurrentExitCall casts it to WebServiceCurrentExitCall, so callers must pass that type or get an
 * InvalidCastException. When the discovery config container reports the default config as-is, the
 * old_ methods name the backend by service name, then transport URL, then vendor name. Otherwise
 * the config matched on the exit call drives both the properties and the display name through
 * base-class helpers. Subclasses supply only the vendor name, which is the last fallback in every
 * naming path.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
	using DefaultBackendDiscoveryConfigs = com.alvirel.ee.controller.DefaultBackendDiscoveryConfigs;
	using BackendIdentityHelper = com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendIdentityHelper;
	using AgentBackendDiscoveryConfig = com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.AgentBackendDiscoveryConfig;
	using AgentBackendDiscoveryConfigDefaults = com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.AgentBackendDiscoveryConfigDefaults;
	using CurrentExitCall = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall;
	using AFastBackendResolver = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.AFastBackendResolver;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using WebServiceExitCallConstants = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.WebServiceExitCallConstants;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using com.alvirel.ee.util.csspecific.collections;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	/// <summary>
	/// Resolves the backend identity of web service exit calls, either with the
	/// default naming logic or with the discovery configuration matched for the call.
	/// </summary>
	public abstract class AWebserviceBackendResolver : AFastBackendResolver
	{
		/// <summary>
		/// Used only for debug messages here, except in the unsupported-option branch, which also
		/// throws.
		/// </summary>
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ws.AWebServiceBackendResolver");

		/// <summary>
		/// Option labels passed with optionPrefix to generateUserFriendlyBackendName when a custom
		/// config matched; the first entry is a literal label and the rest are constant names.
		/// </summary>
		private static readonly string[] orderedOptionList = new string[] {
																		  "Configuration Name",
																		  WebServiceExitCallConstants.SERVICE_NAME.ToString(),
																		  WebServiceExitCallConstants.OPERATION_NAME.ToString(),
																		  WebServiceExitCallConstants.SOAP_ACTION.ToString(),
																		  WebServiceExitCallConstants.VENDOR_NAME.ToString(),
																		  WebServiceExitCallConstants.TRANSPORT_URL.ToString()
																	  };

		/// <summary>
		/// Sized from orderedOptionList so the two arrays have the same length when handed to
		/// generateUserFriendlyBackendName together.
		/// </summary>
		private static readonly string[] optionPrefix = new string[orderedOptionList.Length];

		/// <summary>
		/// Without an explicit config, the resolver starts from the default Java web service
		/// discovery config.
		/// </summary>
		protected internal AWebserviceBackendResolver() : this(AgentBackendDiscoveryConfigDefaults.getDEFAULT_JAVA_WEB_SERVICE_CONFIG())
		{
		}

		protected internal AWebserviceBackendResolver(AgentBackendDiscoveryConfig backendDiscoveryConfig) : base(backendDiscoveryConfig)
		{
		}

		/// <summary>
		/// Feeds the cache key fallback, the "Vendor" runtime value and the final fallback of both
		/// old_ naming methods.
		/// </summary>
		protected internal abstract string getVendorName();

		public virtual bool isInitialized()
		{
			return true;
		}

		public virtual void setDiscoveryConfig(IList<AgentBackendDiscoveryConfig> configs, bool initialize)
		{
			base.setDiscoveryConfig(configs, initialize);
		}

		/// <summary>
		/// The key is the service URL, or, when that is empty, the service name with the vendor
		/// name appended: name "Orders" and vendor "V" give "OrdersV".
		/// </summary>
		public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
		{
			IWebServiceInvokeInfo wsInvoke = ((WebServiceCurrentExitCall) exitCall).getServiceInfo();
			string key = wsInvoke.getServiceURL();
			if (StringOperations.isEmpty(key))
			{
				key = wsInvoke.getWebServiceName() + getVendorName();
			}
			logger.Debug($"old fashioned cache key = {key}");
			return key;
		}

		protected internal override TransactionExitPointType? getExitPointType()
		{
			return TransactionExitPointType.WEB_SERVICE;
		}

		/// <summary>
		/// Option names are matched exactly and case-sensitively. Empty service, URL and vendor
		/// values become APP_NULL. Operation and soap action are returned as they are, even when
		/// null or empty. Any other option name throws.
		/// </summary>
		public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject)
		{
			IWebServiceInvokeInfo wsInvoke = ((WebServiceCurrentExitCall) exitCall).getServiceInfo();
			if (bio.getName().Equals("Service"))
			{
				string service = wsInvoke.getWebServiceName();
				if (StringOperations.isEmpty(service))
				{
					return APP_NULL;
				}
				return service;
			}
			else if (bio.getName().Equals("URL"))
			{
				string url = wsInvoke.getServiceURL();
				if (StringOperations.isEmpty(url))
				{
					return APP_NULL;
				}
				return url;
			}
			else if (bio.getName().Equals("Vendor"))
			{
				if (StringOperations.isEmpty(getVendorName()))
				{
					return APP_NULL;
				}
				return getVendorName();
			}
			else if (bio.getName().Equals("Operation"))
			{
				return wsInvoke.getOperationName();
			}
			else if (bio.getName().Equals("Soap Action"))
			{
				return wsInvoke.getActionName();
			}
			else
			{
				logger.Debug($"Runtime value of a non supported WS Backend Identity Option requested. {bio.getName()}");
				throw new System.InvalidOperationException("Trying to get value of a property " + bio.getName() + " which is not supported for WS backend.");
			}
		}

		/// <summary>
		/// The default-as-is path ignores any matched config. A custom path needs getMatchedConfig
		/// to be non-null, otherwise this throws, whereas generateDisplayName returns null in the
		/// same situation.
		/// </summary>
		protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall)
		{

			WebServiceCurrentExitCall webServiceCurrentExitCall = (WebServiceCurrentExitCall) exitCall;
			if (fastDiscoveryConfigContainer.isDefaultConfigAsIs()) //default config used
			{
				return old_generateIdentifyingProperties(webServiceCurrentExitCall);
			}
			else if (webServiceCurrentExitCall.getMatchedConfig() != null)
			{ //custom config used
				logger.Debug($"Found matched WS config {webServiceCurrentExitCall.getMatchedConfig().getName()} constructing id properties.");
				// A fresh array is sized to the number of naming options in the default web
				// service config, whatever config was matched.
				return constructIdentifyingPropertiesMap(new string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_JAVA_WEB_SERVICE_CONFIG().getNamingOptions().Length],webServiceCurrentExitCall.getMatchedConfig(),exitCall,invokedObject);
			}
			throw new System.InvalidOperationException("No config matched for Web Service and we are trying to get identifying properties");
		}

		protected internal virtual ADMap<string, string> old_generateIdentifyingProperties(WebServiceCurrentExitCall exitCall)
		{
			IWebServiceInvokeInfo wsInvoke = exitCall.getServiceInfo();
			ADMap<string, string> idProps = new ADHashMap<string, string>();
			// Change default services resolution from URL to WebService name + vendor.
			string serviceName = wsInvoke.getWebServiceName();
			if (!StringOperations.isEmpty(serviceName))
			{
				idProps.put(EnumHelper.getNameForEnumConstant<WebServiceExitCallConstants>(1, WebServiceExitCallConstants.SERVICE_NAME), StringOperations.cropString(serviceName, 50));
			}
			else
			{
				string serviceURL = wsInvoke.getServiceURL();
				if (!StringOperations.isEmpty(serviceURL))
				{
					idProps.put(EnumHelper.getNameForEnumConstant<WebServiceExitCallConstants>(0, WebServiceExitCallConstants.TRANSPORT_URL), StringOperations.cropString(serviceURL, 100));
				}
				else
				{
					// Reached only when both the service name and the URL are empty; the vendor
					// name is stored without its own emptiness check.
					idProps.put(EnumHelper.getNameForEnumConstant<WebServiceExitCallConstants>(3, WebServiceExitCallConstants.VENDOR_NAME), StringOperations.cropString(getVendorName(), 50));
				}
			}
			return idProps;
		}

		/// <summary>
		/// The default-as-is path must mirror generateIdentifyingProperties so the display name
		/// reads keys that were actually written.
		/// </summary>
		protected internal override string generateDisplayName(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
		{
			WebServiceCurrentExitCall webServiceCurrentExitCall = (WebServiceCurrentExitCall)exitCall;
			string displayName = null;
			if (this.fastDiscoveryConfigContainer.isDefaultConfigAsIs())
			{
				return old_generateDisplayName(identifyingProperties, metaData);
			}

			// With no default config and no matched config, displayName stays null and null is
			// returned.
			if (webServiceCurrentExitCall.getMatchedConfig() != null)
			{
				if (identifyingProperties != null && !identifyingProperties.isEmpty())
				{
					displayName = generateUserFriendlyBackendName(orderedOptionList, optionPrefix, identifyingProperties, webServiceCurrentExitCall.getMatchedConfig());
				}
				else
				{
					// An empty or null property map falls back to the matched config's own name.
					displayName = webServiceCurrentExitCall.getMatchedConfig().getName();
				}
			}
			return displayName;
		}

		/// <summary>
		/// Reads the same keys in the same order that old_generateIdentifyingProperties writes
		/// them, so the first non-empty hit is the single stored entry. The vendor fallback comes
		/// from getVendorName directly and is not cropped.
		/// </summary>
		protected internal virtual string old_generateDisplayName(ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
		{
			string displayName = identifyingProperties.get(EnumHelper.getNameForEnumConstant<WebServiceExitCallConstants>(1, WebServiceExitCallConstants.SERVICE_NAME));
			if (StringOperations.isEmpty(displayName))
			{
				displayName = identifyingProperties.get(EnumHelper.getNameForEnumConstant<WebServiceExitCallConstants>(0, WebServiceExitCallConstants.TRANSPORT_URL));
				if (StringOperations.isEmpty(displayName))
				{
					displayName = getVendorName();
				}
			}
			return displayName;
		}
	}
}
