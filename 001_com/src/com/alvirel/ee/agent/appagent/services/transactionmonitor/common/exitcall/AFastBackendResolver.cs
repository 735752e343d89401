/*
 * Resolves which backend an exit call targets. It turns runtime values of the call into a cache
 * key, then looks for a component or backend id that is cached or newly found, and records it on
 * the CurrentExitCall. identifyBackendHost is the entry point: it builds the key through subclass
 * getOldFashionedCacheKey when the stored config is the unchanged default, or through
 * getMatchedConfig and getCacheKey otherwise, and then calls findBackendInfo. findBackendInfo asks
 * the ExitCallRegistry in a fixed order and reports a new backend when nothing matches. Subclasses
 * supply runtime values, identifying properties, display names and the exit point type, while
 * fastDiscoveryConfigContainer holds the configuration that every call reads.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using AgentBackendIdentityOption = com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendIdentityHelper.AgentBackendIdentityOption;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall {

	/// <summary>
	/// Base resolver that subclasses extend. Subclasses must implement the abstract hooks, and
	/// everything else here chains those hooks into one resolution per exit call.
	/// </summary>
	public abstract class AFastBackendResolver : IFastBackendResolver {

		protected internal static readonly AlviRel.Log.ILogger baseClassLogger = new AlviRel.Log.LazyLogger("com.alvirel.tm.AFastBackendResolver");

		/// <summary>
		/// Sentinel a runtime value can take. Like null, it is skipped when building cache keys,
		/// match checks, identifying properties and display names.
		/// </summary>
		public const string APP_NULL = "APP_NULL";
		private const string DISPLAY_NAME_DELIMITER = ".";

		/// <summary>
		/// Shared starting container: not initialized, with an empty config list and the as-is flag
		/// set. With it, identifyBackendHost finds no matching config and returns before
		/// findBackendInfo.
		/// </summary>
		public static readonly DiscoveryConfigContainer DEFAULT_DISCOVERY_CONTAINER = new DiscoveryConfigContainer();
		private readonly AgentBackendDiscoveryConfig defaultDiscoveryConfig;
		/// <summary>
		/// The three settings are swapped together by replacing this reference in
		/// setDiscoveryConfig. Volatile makes a new container visible to threads already resolving
		/// calls.
		/// </summary>
		protected internal volatile DiscoveryConfigContainer fastDiscoveryConfigContainer = DEFAULT_DISCOVERY_CONTAINER;

		protected internal com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor;

		/// <summary>
		/// With no default config, compareDefaultConfig returns false, so isDefaultConfigAsIs never
		/// reports the as-is case.
		/// </summary>
		protected internal AFastBackendResolver() : this(null) {

		}

		protected internal AFastBackendResolver(AgentBackendDiscoveryConfig defaultDiscoveryConfig) {
			this.defaultDiscoveryConfig = defaultDiscoveryConfig;
			// The monitor comes from the service at construction. setTransactionMonitor can
			// replace it later, for example to supply a different registry source.
			this.transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
		}

		public virtual void setTransactionMonitor(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor) {
			this.transactionMonitor = transactionMonitor;
		}

		public virtual void setDiscoveryConfig(IList<AgentBackendDiscoveryConfig> configs, bool initialize) {
			// The as-is comparison runs once per config update, so each exit call only reads a
			// stored flag.
			fastDiscoveryConfigContainer = new DiscoveryConfigContainer(initialize, configs, isDefaultConfigAsIs(configs, defaultDiscoveryConfig));
		}

		/// <summary>
		/// Returns a fresh all-null array with one slot per naming option of the default config.
		/// Slots are filled lazily with runtime values, so a value fetched while matching is reused
		/// by getCacheKey. The matched config's option and condition arrays are indexed into it, so
		/// their lengths must not exceed this one.
		/// </summary>
		public virtual string[] getInputArray() {
			return new string[defaultDiscoveryConfig.getNamingOptions().Length];
		}

		protected internal virtual AgentBackendDiscoveryConfig getDefaultDiscoveryConfig() {
			return defaultDiscoveryConfig;
		}

		/// <summary>
		/// Resolution order: cached component, then cached backend call, then cached
		/// to-be-unresolved entry. After that it generates properties and asks the registry the
		/// same three questions by ExitCallInfo. Each registry hit is cached under
		/// cacheableBackendInfo, so the next call with the same key stops in the first block. Any
		/// exception is logged and swallowed, possibly leaving currentExitCall partly filled.
		/// </summary>
		public virtual void findBackendInfo(object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, CurrentExitCall currentExitCall, string cacheableBackendInfo) {

			if (baseClassLogger.IsTraceEnabled) {
				baseClassLogger.Trace($"Identifying backend host for key : {cacheableBackendInfo}");
			}

			// An empty key cannot address the caches, so the exit call is left untouched.
			if (StringOperations.isEmpty(cacheableBackendInfo)) {
				baseClassLogger.Debug($"Backend string is {cacheableBackendInfo}, findBackendInfo failed");
				return;
			}

			// The registry is taken from the monitor's business transaction registry and is null
			// when that registry is absent.
			ExitCallRegistry exitCallRegistry = getExitCallRegistryInstance();
			if (exitCallRegistry == null) {
				baseClassLogger.Debug("Exit call registry is null. failed to find backend. Should only happen in test");
				return;
			}

			try {

				//1st. Check if the exit call Component has been cached in the exit call registry (Identified by looking up using a  cacheable back-end string)
				AExitComponent resolvedComponent = exitCallRegistry.getCachedResolvedComponent(cacheableBackendInfo);

				if (baseClassLogger.IsTraceEnabled) {
					baseClassLogger.Trace($"cached component ID from exit call registry [{resolvedComponent}]");
				}

				if (resolvedComponent != null) {
					baseClassLogger.Debug($" For cache string {cacheableBackendInfo} Exit call component id found in cache {resolvedComponent}");
					// The component serves both as the exit id and as the exit component.
					currentExitCall.setExitId(resolvedComponent);
					currentExitCall.setExitComponent(resolvedComponent);
					// Federated components take their id from the federated subtype and never set
					// the foreign-app flag.
					if (resolvedComponent.getExitComponentScope() == ExitComponentScope.FEDERATED) {
						ExitFederatedAppComponent federatedAppComponent = (ExitFederatedAppComponent)resolvedComponent;
						currentExitCall.setComponentID(federatedAppComponent.getComponentIdString());
					} else {
						currentExitCall.setComponentID(resolvedComponent.getComponentIdString());
						currentExitCall.setComponentIsAForeignAppId(resolvedComponent.isComponentIsAForeignAppId());
					}
					return;
				}

				//2nd. If no component has been cached. Check if Exit Call Back-End has been cached in the exit call registry (Identified by looking up using a  cacheable back-end string)
				AExitComponent resolvedBackEndCall = exitCallRegistry.getCachedResolvedBackendCall(cacheableBackendInfo);
				if (baseClassLogger.IsTraceEnabled) {
					baseClassLogger.Trace($"cached backend call ID from exit call registry [{resolvedBackEndCall}]");
				}

				if (resolvedBackEndCall != null) {
					currentExitCall.setExitId(resolvedBackEndCall);
					currentExitCall.setBackendCallID(resolvedBackEndCall.getBackendIdString());
					return;
				}

				AExitComponent resolvedComponentToBeUnresolved = exitCallRegistry.getCachedResolvedComponentToBeUnresolved(cacheableBackendInfo);

				if (baseClassLogger.IsTraceEnabled) {
					baseClassLogger.Trace($"cached cachedResolvedComponentToBeUnresolved from exit call registry [{resolvedComponentToBeUnresolved}]");
				}

				// This entry is a backend that was resolved earlier and must now stay unresolved.
				// Its backend id is used, and doNotResolve stops further resolution.
				if (resolvedComponentToBeUnresolved != null) {
					currentExitCall.setExitId(resolvedComponentToBeUnresolved);
					currentExitCall.setBackendCallID(resolvedComponentToBeUnresolved.getBackendIdString());
					currentExitCall.setDoNotResolve(true);
					return;
				}

				//3rd. Generate the BackEnd Identifying Properties and Optional Properties

				ADMap<string, string> identifyingProperties = _generateIdentifyingProperties(invokedObject, className, methodName, paramValues, thrownException, returnValue, currentExitCall);

				ADMap<string, string> optionalProperties = generateOptionalProperties(invokedObject, className, methodName, paramValues, thrownException, returnValue, currentExitCall);

				if (baseClassLogger.IsDebugEnabled) {
					baseClassLogger.Debug($"Backend identifying properties generated {identifyingProperties}");
				}

				string displayName = null;
				// Without identifying properties the backend cannot be described, so the method
				// stops before building an ExitCallInfo.
				if (identifyingProperties == null) {
					baseClassLogger.Info("Identifying properties are NULL. Illegal state warning issued.");
					return;
				} else {
					// Display-name generation receives an empty metadata map here.
					displayName = generateDisplayName(invokedObject, className, methodName, paramValues, thrownException, returnValue, currentExitCall, identifyingProperties, AgentCollectionHelper.emptyMap<string, string>());
				}

				if (baseClassLogger.IsDebugEnabled) {
					baseClassLogger.Debug($"Backend display name generated {displayName}");
				}

				// The registry matches on this object, which carries the type, identifying and
				// optional properties, display name and subtype.
				ExitCallInfo exitCallInfo = new ExitCallInfo(getExitPointType(), identifyingProperties, optionalProperties);
				exitCallInfo.setDisplayName(displayName);
				exitCallInfo.setExitPointSubtype(getExitPointSubtype());

				//4th. Check if we can find an existing matching exit component using our identifying name value pairs
				AExitComponent component = exitCallRegistry.getExitComponent(exitCallInfo);
				// A component without an id is not accepted, and resolution falls through to the
				// backend lookup.
				if (component != null && component.getComponentId() != null) {
					baseClassLogger.Info($"Caching component resolution against  {cacheableBackendInfo} for component ID {component.getComponentId()}");
					// Caching under the call's key lets later calls with the same key resolve in
					// the first block without rebuilding properties.
					exitCallRegistry.cacheComponentResolutionMapping(cacheableBackendInfo, component);
					currentExitCall.setExitId(component);
					currentExitCall.setExitComponent(component);
					if (component.getExitComponentScope() == ExitComponentScope.FEDERATED) {
						ExitFederatedAppComponent federatedAppComponent = (ExitFederatedAppComponent)component;
						currentExitCall.setComponentID(federatedAppComponent.getComponentIdString());
					} else {
						currentExitCall.setComponentID(component.getComponentIdString());
						currentExitCall.setComponentIsAForeignAppId(component.isComponentIsAForeignAppId());
					}
					return;
				}

				//5th. Check if we can find an existing Exit call matching our identifying name value pairs
				AExitComponent resolvedBackend = exitCallRegistry.getBackendCallID(exitCallInfo);
				if (resolvedBackend != null && resolvedBackend.getBackendId() != null) {
					baseClassLogger.Info($"Caching backend resolution against  {cacheableBackendInfo} for backend ID {resolvedBackend}");
					exitCallRegistry.cacheBackendCallResolutionMapping(cacheableBackendInfo, resolvedBackend);
					currentExitCall.setExitId(resolvedBackend);
					currentExitCall.setBackendCallID(resolvedBackend.getBackendIdString());
					return;
				}

				// Same handling as the cached to-be-unresolved case above, but this entry is first
				// cached under the key.
				AExitComponent exitComponentToBeUnresolved = exitCallRegistry.getExitComponentToBeUnresolved(exitCallInfo);
				if (exitComponentToBeUnresolved != null) {
					baseClassLogger.Info($"Caching unresolved backend that was resolved earlier against  {cacheableBackendInfo} for backend {exitComponentToBeUnresolved}");
					exitCallRegistry.cacheResolvedComponentToBeUnresolvedMapping(cacheableBackendInfo, exitComponentToBeUnresolved);
					currentExitCall.setExitId(exitComponentToBeUnresolved);
					currentExitCall.setBackendCallID(exitComponentToBeUnresolved.getBackendIdString());
					currentExitCall.setDoNotResolve(true);
					return;
				}

				if (baseClassLogger.IsDebugEnabled) {
					baseClassLogger.Debug($"reporting exit call with properties[{exitCallInfo}]");
				}

				// Nothing matched, so the exit call keeps the ExitCallInfo and the registry is
				// told about the newly discovered backend under this key.
				currentExitCall.setExitCallInfo(exitCallInfo);
				exitCallRegistry.checkOverflowAndReportDiscoveredBackend(exitCallInfo, cacheableBackendInfo);

			} catch (System.Exception e) {
				baseClassLogger.Warn(e, "Could not resolve host");
			}
		}

		/// <summary>
		/// Concatenates key:value pairs with no separator between pairs, in the map's key
		/// enumeration order. For example {host=db1, port=5432} gives "host:db1port:5432". A null
		/// map gives null.
		/// </summary>
		protected internal virtual string getBackendCacheKey(ADMap<string, string> identifyingProperties) {
			if (identifyingProperties != null) {
				StringBuilder builder = new StringBuilder();
				foreach (string key in identifyingProperties.Keys) {
					builder.Append(key).Append(':').Append(identifyingProperties.get(key));
				}
				return builder.ToString();
			}
			return null;
		}

		/// <summary>
		/// Depends on transactionMonitor being non-null.
		/// </summary>
		public virtual ExitCallRegistry getExitCallRegistryInstance() {
			com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBusinessTransactionRegistry businessTransactionRegistry = transactionMonitor.getTransactionRegistry();
			if (businessTransactionRegistry != null) {
				return businessTransactionRegistry.getExitCallRegistry();
			}
			return null;
		}

		/// <summary>
		/// Three cases. With the unchanged default config, the subclass generates properties. With
		/// any other non-null config list, properties come from the config matched earlier in
		/// identifyBackendHost. With a null list, the subclass generates them as well.
		/// </summary>
		private ADMap<string, string> _generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, CurrentExitCall exitCall) {

			if (fastDiscoveryConfigContainer.getDiscoveryConfig() != null) {
				if (fastDiscoveryConfigContainer.isDefaultConfigAsIs()) {
					return generateIdentifyingProperties(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall);
				} else {
					// A fresh input array is passed here, so runtime values are fetched again
					// rather than reused from cache-key building.
					return constructIdentifyingPropertiesMap(getInputArray(), exitCall.getMatchedConfig(), exitCall, invokedObject);
				}
			} else {
				if (baseClassLogger.IsDebugEnabled) {
					baseClassLogger.Debug(" Delegating identification properties generation to the resolver.");
				}
			}
			return generateIdentifyingProperties(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall);
		}

		public virtual bool isInitialized() {
			return true;
		}

		/// <summary>
		/// The subtype is the enum name of the exit point type.
		/// </summary>
		protected internal virtual string getExitPointSubtype() {
			return EnumHelper.getName<TransactionExitPointType>((int)getExitPointType(), getExitPointType());
		}

		protected internal abstract string generateDisplayName(object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData);

		protected internal abstract ADMap<string, string> generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, CurrentExitCall exitCall);

		protected internal virtual ADMap<string, string> generateOptionalProperties(object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, CurrentExitCall exitCall) {
			return null;
		}

		public abstract string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject);

		protected internal abstract TransactionExitPointType? getExitPointType();

		/// <summary>
		/// Hook used only by constructIdentifyingPropertiesMap. Cache keys and matching call
		/// getRuntimeValue directly, so an override can make property values differ from key
		/// values.
		/// </summary>
		public virtual string getRuntimeValueForIdentifyingProperty(AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject) {
			return getRuntimeValue(bio, exitCall, invokedObject);
		}

		public abstract string getRuntimeValue(AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject);

		/// <summary>
		/// The cache key is built here. One input array is shared by getMatchedConfig and
		/// getCacheKey within this call, so each runtime value is fetched at most once across both.
		/// </summary>
		public virtual void identifyBackendHost(object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IRequestDataStore exitCallTracker, CurrentExitCall exitCall) {
			string cacheableBackendInfo = null;

			// Unchanged default config with at least one entry: the subclass's own key is used,
			// and the first config is recorded as matched so later steps can read it from the exit
			// call.
			if (fastDiscoveryConfigContainer.isDefaultConfigAsIs() && fastDiscoveryConfigContainer.getDiscoveryConfig().Count > 0) {
				cacheableBackendInfo = getOldFashionedCacheKey(exitCall, invokedObject);
				exitCall.setMatchedConfig(fastDiscoveryConfigContainer.getDiscoveryConfig()[0]);
			} else {
				string[] inputs = getInputArray();

				AgentBackendDiscoveryConfig matchedConfig = null;

				matchedConfig = getMatchedConfig(fastDiscoveryConfigContainer.getDiscoveryConfig(), inputs, exitCall, invokedObject);

				// No config matched, so no key exists and the call stays unresolved.
				if (matchedConfig == null) {
					if (baseClassLogger.IsDebugEnabled) {
						baseClassLogger.Debug($"No matched configuration found for inputs {StringOperations.convertToCommaSeparateString(inputs)} for backend resolver {ReflectionUtilityCommon.getName(GetType())}");
					}
					return;
				}

				if (baseClassLogger.IsDebugEnabled) {
					baseClassLogger.Debug($" The matched configuration is {matchedConfig.getName()} for inputs{StringOperations.convertToCommaSeparateString(inputs)} for backend resolver {ReflectionUtilityCommon.getName(GetType())}");
				}

				cacheableBackendInfo = getCacheKey(matchedConfig, inputs, exitCall, invokedObject);
			}

			// A null key skips resolution entirely and is only traced.
			if (cacheableBackendInfo != null) {
				findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, cacheableBackendInfo);
			} else {
				if (baseClassLogger.IsTraceEnabled) {
					baseClassLogger.Trace($" No cache key was identified for {exitCall} At {MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues)}");
				}
			}
		}

		/// <summary>
		/// Builds the key from enabled options in order, using the processed value from
		/// identifyBackEnd and the option's merge delimiter between parts. Assuming identifyBackEnd
		/// returns values unchanged, delimiter "-" and values db1 and 5432, the key is "db1-5432".
		/// A custom config named MyDB gives "MyDB-db1-5432". If no option yields a value, a
		/// non-custom config returns an empty string.
		/// </summary>
		public virtual string getCacheKey(AgentBackendDiscoveryConfig matchedConfig, string[] inputs, CurrentExitCall exitCall, object invokedObject) {
			if (matchedConfig == null) {
				return null;
			}

			// Side effect: the exit call takes the correlation setting of the matched config.
			exitCall.setCorrelationEnabledByBackendConfig(matchedConfig.isCorrelationEnabled());
			StringBuilder cacheKeyStringBuilder = new StringBuilder();

			bool cacheKeyStart = true;

			if (matchedConfig.isCustom()) {
				cacheKeyStringBuilder.Append(matchedConfig.getName());
				cacheKeyStart = false;
			}

			AgentBackendIdentityOption[] options = matchedConfig.getNamingOptions();

			for (int i = 0; i < options.Length; i++) {
				//start appending
				AgentBackendIdentityOption option = options[i];
				if (option != null && option.isEnabled()) {
					// Only empty slots are fetched, and the value is written back into the shared
					// array. A failed fetch leaves the slot null, so that option adds nothing to
					// the key.
					if (inputs[i] == null) {
						try {
							inputs[i] = getRuntimeValue(option, exitCall, invokedObject);
						} catch (System.Exception e) {
							baseClassLogger.Warn(e, $" Cannot get runtime value for {option.getName()}");
							inputs[i] = null;
						}
					}
					if (!(inputs[i] == null) && inputs[i] != APP_NULL) {
						// The first part gets no delimiter. After a custom config name, every part
						// gets one.
						if (cacheKeyStart) {
							cacheKeyStart = false;
							cacheKeyStringBuilder.Append(option.identifyBackEnd(inputs[i]));
						} else {
							cacheKeyStringBuilder.Append(option.getMergeDelim());
							cacheKeyStringBuilder.Append(option.identifyBackEnd(inputs[i]));
						}
					}
				}
			}
			return cacheKeyStringBuilder.ToString();
		}

		/// <summary>
		/// First match in list order wins. A config without conditions matches unconditionally, so
		/// placed early it shadows later ones. The winner is also stored on the exit call.
		/// </summary>
		protected internal virtual AgentBackendDiscoveryConfig getMatchedConfig(IList<AgentBackendDiscoveryConfig> discoveryConfig, string[] inputs, CurrentExitCall exitCall, object invokedObject) {
			AgentBackendDiscoveryConfig mconf = null;

			if (discoveryConfig == null) {
				baseClassLogger.Warn("The backend discovery config list is null. Please verify the install.");
				return null;
			}

			foreach (AgentBackendDiscoveryConfig tconf in discoveryConfig) {
				if (baseClassLogger.IsDebugEnabled) {
					baseClassLogger.Debug($" Checking if backend matches{tconf}");
				}

				if (!tconf.hasConditions() || (tconf.hasConditions() && matches(inputs, tconf, exitCall, invokedObject))) {
					mconf = tconf; // Match found.
					if (baseClassLogger.IsTraceEnabled) {
						baseClassLogger.Trace($"Matched config - now Identifying cache key {tconf.getName()} of type {EnumHelper.getName<TransactionExitPointType>((int)getExitPointType(), getExitPointType())}");
					}
					exitCall.setMatchedConfig(mconf);
					break;
				}
			}
			return mconf;
		}

		/// <summary>
		/// Conditions are ANDed, and the naming option at the same index supplies the value each
		/// one checks. Conditions whose value is null or APP_NULL are skipped, but at least one
		/// condition must be evaluated and pass. For example, with host null and port matching, the
		/// result is true. With both null, it is false.
		/// </summary>
		internal virtual bool matches(string[] inputs, AgentBackendDiscoveryConfig agentConfig, CurrentExitCall exitCall, object invokedObject) {
			bool currentMatch = true;
			bool conditionsProcessed = false;
			StringMatch[] matchConditions = agentConfig.getMatchConditions();
			AgentBackendIdentityOption[] agentNamingOptions = agentConfig.getNamingOptions();

			for (int i = 0; i < agentConfig.getMatchConditions().Length; i++) {
				if (matchConditions[i] != null) {
					// Missing values are fetched and written into the shared input array, so
					// getCacheKey reuses them.
					if (inputs[i] == null) {
						try {
							// A condition on an option that is not in the naming list has no
							// value, so that condition is skipped.
							if (agentNamingOptions[i] != null) {
								inputs[i] = getRuntimeValue(agentNamingOptions[i], exitCall, invokedObject);
							} else {
								if (baseClassLogger.IsTraceEnabled) {
									baseClassLogger.Trace(" A condition has been specified for a property but that property is not enabled in naming list.");
								}
								inputs[i] = null;
							}
						} catch (System.Exception) {
							baseClassLogger.Warn($" Exception in getting runtime value for {agentNamingOptions[i].getName()}");
							inputs[i] = null;
						}
					}
					if (inputs[i] != null && !inputs[i].Equals(APP_NULL)) {
						currentMatch = currentMatch && matchConditions[i].matchString(inputs[i]);
						// This records that at least one condition passed. Because the loop breaks
						// at the first failure, a config whose first evaluated condition fails
						// also ends with this unset.
						if (conditionsProcessed.Equals(false) && currentMatch.Equals(true)) {
							conditionsProcessed = true;
						}
						if (!currentMatch) {
							//forward fail
							break;
						}
					}
				}
			}

			if (!conditionsProcessed) {
				return false;
			}

			return currentMatch;
		}

		/// <summary>
		/// Maps each enabled option's processed value to the config's id property at the same
		/// index. URL values are cropped to 100 characters, and Service or Vendor values to 50. For
		/// a non-null config the map is never empty, because of the fallback at the end.
		/// </summary>
		public virtual ADMap<string, string> constructIdentifyingPropertiesMap(string[] inputs, AgentBackendDiscoveryConfig matchedAgentConfig, CurrentExitCall exitCall, object invokedObject) {
			ADMap<string, string> identifyingProperties = new ADHashMap<string, string>();

			if (matchedAgentConfig == null) {
				return identifyingProperties;
			}

			AgentBackendIdentityOption[] options = matchedAgentConfig.getNamingOptions();

			//Start Generating the Configuration Name-Value pairs for identifying properties

			for (int i = 0; i < options.Length; i++) {
				AgentBackendIdentityOption option = options[i];
				if (option != null && option.isEnabled()) {
					string inputRuntimeValue = null;
					// The identifyBackEnd processing below runs only on values fetched here. A
					// slot already filled by the caller is used as given.
					if (inputs[i] == null) {
						try {
							inputRuntimeValue = getRuntimeValueForIdentifyingProperty(option, exitCall, invokedObject);
							if (baseClassLogger.IsDebugEnabled) {
								baseClassLogger.Debug($" Runtime value of {option.getName()} as per the mathced config is {inputRuntimeValue}");
							}
						} catch (System.Exception e) {
							baseClassLogger.Warn(e, $"Cannot identify the backend property {option.getName()} for {matchedAgentConfig.getName()} please check the rule.");
							// This clears only the slot. inputRuntimeValue stays null, so the
							// option is left out.
							inputs[i] = null;
						}
					}
					if (inputRuntimeValue != null && inputRuntimeValue != APP_NULL) {
						try {
							inputs[i] = option.identifyBackEnd(inputRuntimeValue);
							if (baseClassLogger.IsDebugEnabled) {
								baseClassLogger.Debug($" Processed Runtime value of {option.getName()} as per the expression - segmentation is {inputs[i]}");
							}
						} catch (System.Exception e) {
							baseClassLogger.Warn(e, $"Cannot process the segmentation / regular expression on backend property {option.getName()} for {matchedAgentConfig.getName()} please check the rule.");
							inputs[i] = null;
						}
					}

					// By this point the slot holds the processed value. A slot that failed
					// processing is null and is skipped.
					if (inputs[i] != null && inputs[i] != APP_NULL) {
						if ("URL".Equals(option.getName())) {
							identifyingProperties.put(matchedAgentConfig.getIdProperties()[i], StringOperations.cropString(inputs[i], 100));
						} else if ("Service".Equals(option.getName()) || "Vendor".Equals(option.getName())) {
							identifyingProperties.put(matchedAgentConfig.getIdProperties()[i], StringOperations.cropString(inputs[i], 50));
						} else {
							identifyingProperties.put(matchedAgentConfig.getIdProperties()[i], inputs[i]);
						}
					}
				}
			}

			// If no option produced a value, the config name becomes the single identifying
			// property, so the backend is still distinguishable.
			if (identifyingProperties.isEmpty()) {
				if (baseClassLogger.IsDebugEnabled) {
					baseClassLogger.Debug($" Adding Backend Name property {matchedAgentConfig.getName()}");
				}
				identifyingProperties.put("Configuration Name", matchedAgentConfig.getName());
			}
			return identifyingProperties;
		}

		/// <summary>
		/// Returns true only when the config is not custom, has the same option count as the
		/// default, and each index is either null in both or matches on name, enabled state, naming
		/// options and naming actions. Any difference would change how keys are built, so the
		/// subclass's key could no longer be used.
		/// </summary>
		protected internal static bool compareDefaultConfig(AgentBackendDiscoveryConfig discoveryConfig, AgentBackendDiscoveryConfig defaultConfig) {
			bool isAsIs = true;

			if (defaultConfig == null) {
				if (baseClassLogger.IsTraceEnabled) {
					baseClassLogger.Trace(" The default config being reported is null");
				}
				return false;
			}

			if (discoveryConfig.isCustom()) {
				return false;
			}

			//start comparing
			AgentBackendIdentityOption[] options = discoveryConfig.getNamingOptions();

			AgentBackendIdentityOption[] defaultOptions = defaultConfig.getNamingOptions();

			if (defaultOptions == null) {
				if (baseClassLogger.IsTraceEnabled) {
					baseClassLogger.Trace($" There are no BI options for the default config.{defaultConfig.getName()}");
				}
				return false;
			}

			if (defaultOptions.Length != options.Length) {
				return false;
			}

			for (int i = 0; i < defaultOptions.Length; i++) {
				// Indexes where both options are null count as equal.
				if (defaultOptions[i] != null || options[i] != null) {
					if (defaultOptions[i] == null && options[i] != null) {
						//default naming option is invalid
						return false;
					} else if (defaultOptions[i] != null && options[i] == null) {
						//naming option is invalid
						return false;
					} else if (defaultOptions[i] != null) {
						if (options[i] == null) {
							isAsIs = false;
							break;
						}
						// The enabled check requires both flags to be equal, either both true or
						// both false.
						if (!defaultOptions[i].getName().Equals(options[i].getName()) || !((defaultOptions[i].isEnabled() && options[i].isEnabled()) || (!defaultOptions[i].isEnabled() && !options[i].isEnabled())) || !compareNamingOptions(options[i], defaultOptions[i]) || !compareNamingSubOptions(options[i], defaultOptions[i])) {
							if (baseClassLogger.IsDebugEnabled) {
								baseClassLogger.Debug($" The default config for {defaultConfig.getName()} has been modified. The cache key would change.");
							}
							isAsIs = false;
							break;
						}
					}
				}
			}
			return isAsIs;
		}

		/// <summary>
		/// Null and empty action arrays count as equal. Otherwise the arrays are compared with
		/// arrayEquals.
		/// </summary>
		private static bool compareNamingSubOptions(AgentBackendIdentityOption agentBackendIdentityOption, AgentBackendIdentityOption defaultAgentBackendIdentityOption) {
			if ((agentBackendIdentityOption.getNamingActions() == null || agentBackendIdentityOption.getNamingActions().Length == 0) && (defaultAgentBackendIdentityOption.getNamingActions() == null || defaultAgentBackendIdentityOption.getNamingActions().Length == 0)) {
				return true;
			} else {
				return EqualsUtilHelper.arrayEquals(agentBackendIdentityOption.getNamingActions(), defaultAgentBackendIdentityOption.getNamingActions());
			}
		}

		private static bool compareNamingOptions(AgentBackendIdentityOption agentBackendIdentityOption, AgentBackendIdentityOption defaultAgentBackendIdentityOption) {
			return EqualsUtilHelper.arrayEquals(agentBackendIdentityOption.getNamingOptions(), defaultAgentBackendIdentityOption.getNamingOptions());
		}

		/// <summary>
		/// Only a list of exactly one config can count as the unchanged default. A null, empty or
		/// longer list returns false.
		/// </summary>
		public static bool isDefaultConfigAsIs<T1>(IList<T1> discoveryConfig, AgentBackendDiscoveryConfig defaultAgentBackendDiscoveryConfig) where T1 : com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.AgentBackendDiscoveryConfig {

			if (discoveryConfig != null && discoveryConfig.Count > 0) {
				if (discoveryConfig.Count > 1) {
					return false;
				}
				return compareDefaultConfig(discoveryConfig[0], defaultAgentBackendDiscoveryConfig);
			} else {
				if (baseClassLogger.IsTraceEnabled) {
					baseClassLogger.Trace(" Discovery Config list is null or empty. Check for misconfiguration.");
				}
			}
			return false;
		}

		/// <summary>
		/// Joins property values in the order of orderedOptionList. Each value after the first is
		/// preceded by its option prefix, or by the delimiter when there is none. With options
		/// [Host, Port], prefixes [null, ":"] and values db1 and 5432, the result is "db1:5432".
		/// For a custom config named MyDB, the same values give "MyDB.db1:5432".
		/// </summary>
		public virtual string generateUserFriendlyBackendName(string[] orderedOptionList, string[] optionPrefix, ADMap<string, string> identifyingProperties, AgentBackendDiscoveryConfig matchedConfig) {
			StringBuilder displayName = new StringBuilder();

			bool displayNameStart = true;


			if (matchedConfig.isCustom()) {
				if (baseClassLogger.IsDebugEnabled) {
					baseClassLogger.Debug($" Adding config name to display name {matchedConfig.getName()}");
				}
				displayName.Append(matchedConfig.getName());
				displayNameStart = false;
			}

			for (int i = 0; i < orderedOptionList.Length; i++) {
				// The "Configuration Name" fallback property is skipped so it is not repeated in
				// the name.
				if (!"Configuration Name".Equals(orderedOptionList[i])) {
					//process only real options
					string bitV = identifyingProperties.get(orderedOptionList[i]);

					if (bitV != null && bitV != APP_NULL) {
						if (displayNameStart) {
							displayNameStart = false;
							displayName.Append(bitV);
						} else {
							if (optionPrefix != null && optionPrefix[i] != null) {
								displayName.Append(optionPrefix[i]);
							} else {
								displayName.Append(getUserFriendlyBackendNameDelimiter());
							}
							displayName.Append(bitV);
						}
					} else {
						continue;
					}
				}
			}

			// If no value contributed, the config name alone is returned.
			if (displayName.Length == 0) {
				displayName.Append(matchedConfig.getName());
			}
			return displayName.ToString();
		}

		/// <summary>
		/// Subclasses can override this to change the separator used when an option has no prefix.
		/// </summary>
		protected internal virtual string getUserFriendlyBackendNameDelimiter() {
			return DISPLAY_NAME_DELIMITER;
		}

		/// <summary>
		/// Immutable snapshot of the current initialized flag, config list and as-is flag. Readers
		/// holding one reference see a consistent set of values.
		/// </summary>
		public class DiscoveryConfigContainer {

			private readonly bool initialized;
			private readonly bool defaultConfigAsIs;
			private readonly IList<AgentBackendDiscoveryConfig> discoveryConfig;

			/// <summary>
			/// Default state: not initialized, with an empty list and the as-is flag true.
			/// </summary>
			public DiscoveryConfigContainer() : this(false, CollectionHelper.emptySerializableList<AgentBackendDiscoveryConfig>(), true) {
			}

			public DiscoveryConfigContainer(bool initialized, IList<AgentBackendDiscoveryConfig> discoveryConfig, bool defaultConfigAsIs) {
				this.initialized = initialized;
				this.discoveryConfig = discoveryConfig;
				this.defaultConfigAsIs = defaultConfigAsIs;
			}

			public virtual bool isInitialized() {
				return initialized;
			}

			public virtual bool isDefaultConfigAsIs() {
				return defaultConfigAsIs;
			}

			public IList<AgentBackendDiscoveryConfig> getDiscoveryConfig() {
				return discoveryConfig;
			}
		}
	}

}
