/*
 * Applies error-detection settings and forwards reported errors to an ErrorRegistry. configure
 * takes an ErrorConfiguration and, when its text differs from the last one applied, pushes logger
 * rules, HTTP error-code ranges and error-page redirects, each at app level and per BT, in that
 * order. Per-BT settings are built into fresh maps keyed by BT id and swapped in whole, so BTs
 * missing from the new configuration lose their old entries. reportError drops null errors and
 * errors raised on threads whose names carry either tenant prefix before handing the rest to the
 * registry. reportSpanError marks the span on top of the OpenTelemetry stack, and
 * servicePropertyChanged applies four live properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.agent.util.stringmatch;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.io;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.opentelemetry;
using com.alvirel.opentelemetry.api;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	/// <summary>
	/// This class is used to manage all the configuration settings necessary for error detection and
	/// handles any errors that are passed to it.
	/// </summary>
	/// <returns> None </returns>
	/// <since> 2.1.0 </since>
	public class ErrorMonitor : IBTDataLifecycleListener, IServicePropertyListener, IErrorMonitor
	{
		/// <summary>
		/// Denotes the logger used by the errormonitor
		/// </summary>
		internal static AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.error.ErrorMonitor");

		/// <summary>
		/// Integer configuration setting for how long the stack trace should be in marked errors </summary>
		public const string STACK_TRACE_LINE_LIMIT = "stack-trace-line-limit";

		/// <summary>
		/// Boolean configuration setting for not capturing URLs of user defined errors </summary>
		public const string DONT_CAPTURE_URLS_FOR_USER_DEFINED_ERRORS = "dont-capture-urls-for-user-errors";
		/// <summary>
		/// isCaldenexError compares the current thread's name against these two prefixes. Errors
		/// reported from a thread whose name starts with either one are silently dropped.
		/// </summary>
		public const string MULTI_TENANT_AGENT_PREFIX = "Calranex-Multi-";
		public const string CALDENEX_TENANT_PREFIX = "Calranex-Caldenex-";

		/// <summary>
		/// Only the registry holds state that needs clearing here. Configuration arrays and maps
		/// are kept and reused when monitoring is enabled again.
		/// </summary>
		public virtual void onTransactionMonitorHotDisable()
		{
            errorRegistry.onTransactionMonitorHotDisable();
        }

		public virtual void onTransactionMonitorHotEnable()
		{
			// Nothing to do here.
		}

		/// <summary>
		/// Receives the whole ErrorConfiguration in applyLoggerConfiguration, after the ignore
		/// rules, stack limits and excluded logger names are set.
		/// </summary>
		private readonly LoggerRuleApplier loggerRuleApplier;

		/// <summary>
		/// Holds the ignore rules pushed by configure and receives every accepted error from
		/// reportError.
		/// </summary>
		private readonly ErrorRegistry errorRegistry;

		/// <summary>
		/// Receives the min/max error-code window each time a set of HTTP error ranges is parsed.
		/// </summary>
		private readonly HTTPErrorCodeReporter errorCodeInterceptorHelper;

		private readonly StackTraceGenerator stackTraceGenerator;

		private readonly StackTraceHelper stackTraceHelper;

		private readonly OtelSdk otelSdk;

		/// <summary>
		/// Replaced as a whole array on each applied configuration, so readers through
		/// getHttpErrorCodes see either the old or the new set, never a mix.
		/// </summary>
		private volatile HttpErrorCodeConfig[] httpErrorCodeConfigs;
		/// <summary>
		/// The window of codes the reporter lets through, widened by the app-level ranges and
		/// those of every BT while a configuration is applied.
		/// </summary>
		private ADInteger minErrors;
		/// <summary>
		/// Both stay null when default HTTP error codes are off and no enabled range has been seen.
		/// The reporter is then handed nulls.
		/// </summary>
		private ADInteger maxErrors;
		/// <summary>
		/// Class constructor
		/// </summary>
		/// <returns> None </returns>
		/// <since> 2.1.0 </since>
		public ErrorMonitor(IConfigManager configManager, StackTraceHelper stackTraceHelper, HTTPErrorCodeReporter httpErrorCodeReporter, ErrorRegistry errorRegistry, LoggerRuleApplier loggerRuleApplier)
		{
			errorCodeInterceptorHelper = httpErrorCodeReporter;
			this.loggerRuleApplier = loggerRuleApplier;
			// Starting with empty arrays keeps getHttpErrorCodes and getErrorPages from returning
			// null before the first configure call.
			httpErrorCodeConfigs = new HttpErrorCodeConfig[0];
			errorPageConfigs = new ErrorPageConfig[0];
			stackTraceGenerator = StackTraceGenerator.getInstance();
			this.stackTraceHelper = stackTraceHelper;
			this.errorRegistry = errorRegistry;

			// With no injector the no-op SDK is used, so the span methods still run and simply
			// find no span.
			if (LifeCycleManager.getInjector() != null)
			{
				otelSdk = LifeCycleManager.getInjector().getOpenTelemetryModule().getOtelSdk();
			}
			else
			{
				otelSdk = NoopOtelSDK.INSTANCE;
			}

			// servicePropertyChanged dispatches on these four names. A property added here also
			// needs a branch there, or it only logs an "Unknown property" warning.
			configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", STACK_TRACE_LINE_LIMIT, this);
			configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", DONT_CAPTURE_URLS_FOR_USER_DEFINED_ERRORS, this);
			configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", "max-error-add-registration-limit", this);
			configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", "max-urls-per-error-code", this);

			// At this point httpErrorCodeConfigs is empty, so the flag comes purely from the
			// HttpErrorCodeConfig static default.
			setCapturingErrorURLs();
		}

		/// <summary>
		/// This method receives a list of logger names to always exclude from marking a transaction.
		/// </summary>
		/// <param name="excludeLoggerNames"> The list of logger names to exclude </param>
		/// <returns> None </returns>
		/// <since> 2.1.0 </since>
		private static void setExcludeLoggerNames(string[] excludeLoggerNames)
		{
			// This is the app-level list. The per-BT lists go to ALoggerInterceptor separately
			// through applyEntityExcludeLoggerNames.
			ALoggerInterceptor.setExcludeLoggerNames(excludeLoggerNames);
		}

		/// <summary>
		/// Determines if the error was created by an Caldenex/Multi-Tenant agent
		/// </summary>
		private bool isCaldenexError()
		{
			string threadName = ThreadUtil.getName(ThreadUtil.getCurrentThread());
			return threadName.StartsWith(MULTI_TENANT_AGENT_PREFIX) || threadName.StartsWith(CALDENEX_TENANT_PREFIX);
		}

		/// <summary>
		/// This method is used by entities other than the agent internal logger class to report errors. The passed in Error
		/// object is created by whatever reports the error.
		/// </summary>
		/// <param name="errorObject"> object representing the error </param>
		/// <returns> None </returns>
		/// <since> 2.1.0 </since>
		public virtual void reportError(IErrorObject errorObject)
		{
			// The null check runs before the thread-name check, so a null error costs no thread
			// lookup.
			if (errorObject == null)
			{
				return;
			}
			if (isCaldenexError())
			{
				return;
			}
			// With a null context the registry gets no transaction to attach the error to. Callers
			// that have one use the overload below.
			errorRegistry.report(errorObject, null);
		}

		/// <summary>
		/// This method is used by entities other than the agent internal logger class to report errors. The passed in Error
		/// object is created by whatever reports the error.
		/// </summary>
		/// <param name="errorObject"> object representing the error </param>
		/// <param name="ctc"> </param>
		/// <returns> None </returns>
		/// <since> 2.1.0 </since>
		public virtual void reportError(IErrorObject errorObject, ICurrentTransactionContext ctc)
		{
			if (errorObject == null)
			{
				return;
			}
			if (isCaldenexError())
			{
				return;
			}
			// Passes the same filters as the one-argument overload, then hands the context to the
			// registry with the error.
			errorRegistry.report(errorObject, ctc);
		}

		/// <summary>
		/// The span comes from otelSdk.peekSpan, not from ctc. Nothing happens when there is no
		/// span on the stack or the exception is null.
		/// </summary>
		public virtual void reportSpanError(Exception throwable, ICurrentTransactionContext ctc)
		{
			OtelSpan currentSpan = getCurrentOrParentSpan(ctc);
			if (currentSpan != null && throwable != null)
			{
				currentSpan.recordSpanError(throwable);
			}

		}

		/// <summary>
		/// Only the span's error status is set here. No exception is recorded, and a null
		/// description leaves the span untouched.
		/// </summary>
		public virtual void reportSpanError(string errorDescription, ICurrentTransactionContext ctc)
		{
			OtelSpan currentSpan = getCurrentOrParentSpan(ctc);
			if (currentSpan != null)
			{
				if (errorDescription != null)
				{
					currentSpan.setSpanErrorStatus(errorDescription);
				}
			}
		}

		private OtelSpan getCurrentOrParentSpan(ICurrentTransactionContext ctc)
		{
			return otelSdk.peekSpan();
		}

		public virtual HTTPErrorCodeReporter getErrorCodeInterceptorHelper()
		{
			return errorCodeInterceptorHelper;
		}

		public virtual HttpErrorCodeConfig[] getHttpErrorCodes()
		{
			return httpErrorCodeConfigs;
		}

		/// <summary>
		/// Keyed by BT id. applyBTLevelHttpErrorCodeConfig swaps in a newly built map on each
		/// applied configuration instead of editing the current one.
		/// </summary>
		private readonly IAgentAtomicReference<ADConcurrentHashMap<long?, HttpErrorCodeConfig[]>> entityHttpErrorCodeConfigsMap = new AgentAtomicReferenceImpl<ADConcurrentHashMap<long?, HttpErrorCodeConfig[]>>();

		public virtual IAgentAtomicReference<ADConcurrentHashMap<long?, HttpErrorCodeConfig[]>> getEntityHttpErrorCodeConfigsMap()
		{
			return entityHttpErrorCodeConfigsMap;
		}

		private volatile ErrorPageConfig[] errorPageConfigs;

		public virtual ErrorPageConfig[] getErrorPages()
		{
			return errorPageConfigs;
		}

		/// <summary>
		/// Keyed by BT id and replaced whole by applyBTLevelErrorPageConfig, like the HTTP
		/// error-code map.
		/// </summary>
		private IAgentAtomicReference<ADConcurrentHashMap<long?, ErrorPageConfig[]>> entityErrorPageConfigs = new AgentAtomicReferenceImpl<ADConcurrentHashMap<long?, ErrorPageConfig[]>>();

		public virtual IAgentAtomicReference<ADConcurrentHashMap<long?, ErrorPageConfig[]>> getEntityErrorPageConfigs()
		{
			return entityErrorPageConfigs;
		}

		/// <summary>
		/// Null until the first configuration is applied, so the first non-null configuration
		/// always passes the comparison below.
		/// </summary>
		private volatile string lastErrorConfigAsString;

		public virtual void configure(ErrorConfiguration errorConfig)
		{
			if (errorConfig == null)
				return;

			string errorConfigString = errorConfig.ToString();
			// The text comparison skips all three apply steps when the configuration is unchanged.
			// The string is stored only after all three finish, so if a step throws, the next call
			// retries the full apply.
			if (!errorConfigString.Equals(lastErrorConfigAsString))
			{
				// configure logger rules
				applyLoggerConfiguration(errorConfig);

				// configure http error code
				applyHttpErrorCodeConfiguration(errorConfig);

				//configure error page redirect if any
				applyErrorPageConfiguration(errorConfig);

				this.lastErrorConfigAsString = errorConfigString;
			}
		}

		/// <summary>
		/// Builds a new map on every call and always passes it to the registry, even when empty. A
		/// BT is kept only when getBTId yields a positive id and its ignore-exception list is
		/// non-empty.
		/// </summary>
		private void applyEntityIgnoreExceptionConfiguration(EntityErrorConfiguration[] entityErrorConfigurations)
		{
			ADConcurrentHashMap<long?, IgnoreExceptionsConfiguration> ignoreExceptionsMap = new ADConcurrentHashMap<long?, IgnoreExceptionsConfiguration>();
			if (entityErrorConfigurations != null)
			{
				foreach (EntityErrorConfiguration errorConfig in entityErrorConfigurations)
				{
					long? btId = getBTId(errorConfig);
					if (isValidEntityId(btId))
					{
						object[] ignoreExceptions = errorConfig.getIgnoreExceptions();
						if (validSubConfig(ignoreExceptions))
						{
							IgnoreExceptionsConfiguration ignoreExceptionsConfig = processEntityIgnoreException(errorConfig);
							ignoreExceptionsMap.put(btId, ignoreExceptionsConfig);
						}
					}
				}
			}
			errorRegistry.setEntityIgnoreExceptionMapping(ignoreExceptionsMap);
		}

		/// <summary>
		/// Same filtering as the ignore-exception mapping. The map is always replaced in
		/// ALoggerInterceptor, which clears BTs that no longer list excluded logger names.
		/// </summary>
		private void applyEntityExcludeLoggerNames(EntityErrorConfiguration[] entityErrorConfigurations)
		{
			ADConcurrentHashMap<long?, string[]> excludeLoggerNamesMap = new ADConcurrentHashMap<long?, string[]>();
			if (entityErrorConfigurations != null)
			{
				foreach (EntityErrorConfiguration errorConfig in entityErrorConfigurations)
				{
					long? btId = getBTId(errorConfig);
					if (isValidEntityId(btId))
					{
						object[] ignoreLoggerNames = errorConfig.getIgnoreLoggerNames();
						if (validSubConfig(ignoreLoggerNames))
						{
							// The same array read above as object[] is read again here as string[]
							// for logging and storing.
							string[] excludedLoggerNames = errorConfig.getIgnoreLoggerNames();
							string excludedLoggerNamesString = CollectionHelper.arrayToString(excludedLoggerNames);

							logger.Info($"Setting excluded logger names for BT[" + btId + "] to : " + excludedLoggerNamesString);

							excludeLoggerNamesMap.put(btId, excludedLoggerNames);
						}
					}
				}
			}
			ALoggerInterceptor.setEntityExcludeLoggerNames(excludeLoggerNamesMap);
		}

		private void applyErrorPageConfiguration(ErrorConfiguration errorConfig)
		{
			applyAppLevelErrorPageConfig(errorConfig);
			applyBTLevelErrorPageConfig(errorConfig.getEntityErrorConfigurations());
		}

		private void applyAppLevelErrorPageConfig(ErrorConfiguration errorConfig)
		{
			// Redirect pages marked disabled are dropped while parsing, so an app-level list made
			// only of disabled pages leaves this empty and skips the log line.
			errorPageConfigs = parseErrorPageConfiguration(errorConfig.getErrorRedirectPages());
			if (errorPageConfigs.Length > 0)
			{
				logger.Info($"Error page set to {CollectionHelper.collectionToString(errorPageConfigs)}");
			}
		}

		/// <summary>
		/// A BT whose redirect pages are all disabled still gets an entry, holding an empty array.
		/// </summary>
		private void applyBTLevelErrorPageConfig(EntityErrorConfiguration[] entityErrorConfigurations)
		{
			ADConcurrentHashMap<long?, ErrorPageConfig[]> errorPageMapNew = new ADConcurrentHashMap<long?, ErrorPageConfig[]>();
			if (entityErrorConfigurations != null)
			{
				foreach (EntityErrorConfiguration errorConfig in entityErrorConfigurations)
				{
					long? btId = getBTId(errorConfig);
					if (isValidEntityId(btId))
					{
						object[] redirectPages = errorConfig.getErrorRedirectPages();
						if (validSubConfig(redirectPages))
						{
							ErrorPageConfig[] errorPages = parseErrorPageConfiguration(errorConfig.getErrorRedirectPages());
							if (errorPages.Length > 0)
							{
								logger.Info($"Error page for BT[" + btId + "] is set to " + CollectionHelper.collectionToString(errorPages));
							}
							errorPageMapNew.put(btId, errorPages);
						}
					}
				}
			}
			entityErrorPageConfigs.set(errorPageMapNew);
		}

		private ErrorPageConfig[] parseErrorPageConfiguration(ErrorRedirectPage[] redirectPages)
		{
			// A new empty array is returned rather than null, so callers can read Length without a
			// null check.
			if (redirectPages == null || redirectPages.Length == 0)
			{
				return new ErrorPageConfig[0];
			}

			// 30 is only the starting capacity. The list grows past it, and the result is sized to
			// the enabled pages.
			List<ErrorPageConfig> errorPageConfigList = new List<ErrorPageConfig>(30);
			foreach (ErrorRedirectPage page in redirectPages)
			{
				if (!page.isDisable())
				{
					errorPageConfigList.Add(new ErrorPageConfig(page.getName(), page.getMatch()));
				}
			}

			return CollectionHelper.collectionToArray<ErrorPageConfig>(errorPageConfigList, new ErrorPageConfig[errorPageConfigList.Count]);
		}

		private void applyHttpErrorCodeConfiguration(ErrorConfiguration errorConfig)
		{
			TransactionMonitor tm = TransactionMonitoringService.getTransactionMonitor();
			// The window is reset on each applied configuration so that ranges removed since the
			// last one no longer widen it.
			minErrors = null;
			maxErrors = null;
			// When default codes are on, the window starts from the static default range before
			// any configured range is added. Otherwise it starts empty (null).
			if (tm.isEnableDefaultHTTPErrorCode())
			{
				minErrors = new ADInteger(HttpErrorCodeConfig.getStaticErrorRange().getLowerBound());
				maxErrors = new ADInteger(HttpErrorCodeConfig.getStaticErrorRange().getUpperBound());
			}
			applyAppLevelHttpErrorCodeConfig(errorConfig);
			applyBTLevelHttpErrorCodeConfig(errorConfig.getEntityErrorConfigurations());
		}

		private void applyAppLevelHttpErrorCodeConfig(ErrorConfiguration errorConfig)
		{
			httpErrorCodeConfigs = applyHttpErrorCodeConfigurationInternal(errorConfig.getHttpErrorReturnCodes());
			// This must follow the assignment above, because setCapturingErrorURLs reads
			// httpErrorCodeConfigs.
			setCapturingErrorURLs();
			if (httpErrorCodeConfigs.Length > 0)
			{
				logger.Info($"HTTP Error codes set to {CollectionHelper.collectionToString(httpErrorCodeConfigs)}");
			}
		}

		/// <summary>
		/// The BT ranges are parsed after the app-level ones, and the same min/max fields are
		/// widened in turn. A BT range outside the app ranges still enlarges the reporter's window.
		/// </summary>
		private void applyBTLevelHttpErrorCodeConfig(EntityErrorConfiguration[] entityErrorConfigurations)
		{
			ADConcurrentHashMap<long?, HttpErrorCodeConfig[]> httpErrorCodeConfigMap = new ADConcurrentHashMap<long?, HttpErrorCodeConfig[]>();
			if (entityErrorConfigurations != null)
			{
				foreach (EntityErrorConfiguration errorConfig in entityErrorConfigurations)
				{
					long? btId = getBTId(errorConfig);
					if (isValidEntityId(btId))
					{
						object[] httpErrorReturnCodes = errorConfig.getHttpErrorReturnCodes();
						if (validSubConfig(httpErrorReturnCodes))
						{
							HttpErrorCodeConfig[] codes = applyHttpErrorCodeConfigurationInternal(errorConfig.getHttpErrorReturnCodes());
							httpErrorCodeConfigMap.put(btId, codes);
							if (codes.Length > 0)
							{
								logger.Info($"HTTP Error codes for BT[" + btId + $"] is set to {CollectionHelper.collectionToString(codes)}");
							}
						}
					}
				}
			}
			entityHttpErrorCodeConfigsMap.set(httpErrorCodeConfigMap);
		}

		/// <summary>
		/// Worked example with default codes off: app ranges 400–404 and 500–599 give min 400 and
		/// max 599. A BT with a disabled range 300–310 and an enabled range 600–610 then moves only
		/// max, to 610. The window becomes 400–610.
		/// </summary>
		private HttpErrorCodeConfig[] applyHttpErrorCodeConfigurationInternal(HttpErrorReturnCode[] codes)
		{
			List<HttpErrorCodeConfig> codeList = new List<HttpErrorCodeConfig>();
			if (codes != null)
			{
				foreach (HttpErrorReturnCode code in codes)
				{
					// only range with at least one enabled flag is considered for calculating min/max error codes
					if (!code.isDisable())
					{
						// Only enabled ranges move the window. Disabled ones are still added to
						// the list below, carrying their disabled flag.
						if (minErrors == null || code.getLowerBound() < minErrors.get())
						{
							minErrors = new ADInteger(code.getLowerBound());
						}
						if (maxErrors == null || code.getUpperBound() > maxErrors.get())
						{
							maxErrors = new ADInteger(code.getUpperBound());
						}
					}
					codeList.Add(new HttpErrorCodeConfig(code.getName(), code.getLowerBound(), code.getUpperBound(), code.isDisable()));
				}
			}
			// Each call hands the reporter the window widened so far, so after the last BT it
			// covers the app-level ranges and those of every BT.
			errorCodeInterceptorHelper.setMinMaxErrors(minErrors, maxErrors);
			return CollectionHelper.collectionToArray<HttpErrorCodeConfig>(codeList, new HttpErrorCodeConfig[codeList.Count]);
		}

		private void applyLoggerConfiguration(ErrorConfiguration errorConfig)
		{
			// Ignore exceptions and message patterns are set on the registry for the app before
			// the per-BT ignore mapping is rebuilt.
			string[] excludedLoggerTypes = errorConfig.getIgnoreExceptions();
			string excludedLoggerTypesMsgString = CollectionHelper.arrayToString(excludedLoggerTypes);
			logger.Info($"Setting ignore exceptions to :{excludedLoggerTypesMsgString}");

			StringMatch[] matchArray = errorConfig.getIgnoreExceptionMsgPatterns();
			excludedLoggerTypesMsgString = CollectionHelper.arrayToString(matchArray);
			logger.Info($"Setting ignore message patterns to :{excludedLoggerTypesMsgString}");
			errorRegistry.setIgnoreExceptions(excludedLoggerTypes, matchArray);

			applyEntityIgnoreExceptionConfiguration(errorConfig.getEntityErrorConfigurations());

			int maxFramesInRootCause = errorConfig.getMaxFramesInRootCause();
			// Both stack settings below also apply to live changes. STACK_TRACE_LINE_LIMIT can
			// later be overridden through servicePropertyChanged until the next applied
			// configuration resets it.
			stackTraceHelper.setMaxFramesInRootCause(maxFramesInRootCause);

			logger.Info($"Setting max frames in root cause to :{maxFramesInRootCause}");

			int stackTraceLineLimit = errorConfig.getStackTraceLineLimit();
			stackTraceGenerator.setStackTraceLineLimit(stackTraceLineLimit);
			logger.Info($"Setting stack trace line limit to :{stackTraceLineLimit}");

			loggerRuleApplier.applyCustomRules(errorConfig);

			string[] ignoreLoggerNames = errorConfig.getIgnoreLoggerNames();
			string logMsg = CollectionHelper.arrayToString(ignoreLoggerNames);
			logger.Info($"Setting excluded logger names to : {logMsg}");
			setExcludeLoggerNames(ignoreLoggerNames);

			applyEntityExcludeLoggerNames(errorConfig.getEntityErrorConfigurations());

			// The disabled-interceptor setting is computed by ErrorMonitorHelper from the whole
			// configuration.
			ErrorMonitorHelper.setDisableLoggerInterceptors(errorConfig);

			// start capturing optional of logger error msg
			if (errorConfig.isCaptureLoggerErrorAndFatalMessages())
			{
				StringMatch[] ignoreLoggerMsgPatterns = errorConfig.getIgnoreLoggerMsgPatterns();
				// Sorts the configuration's own array in place, so the registry receives the
				// patterns ordered by increasing cost.
				StringMatchUtil.sortByIncreasingCost(ignoreLoggerMsgPatterns);
				string ignoreLoggerMsgPatternPrintString = CollectionHelper.arrayToString(ignoreLoggerMsgPatterns);
				logger.Info($"Setting ignore logger msg patters to : {ignoreLoggerMsgPatternPrintString}");
				errorRegistry.setIgnoreLoggerMsgPatterns(ignoreLoggerMsgPatterns);

				applyEntityIgnoreLoggerMsgPatterns(errorConfig.getEntityErrorConfigurations());
			}

			// Read through isMarkTransactionAsErrorOnErrorMessageLog. It is set on every applied
			// configuration, whatever the capture flag above is.
			markTransactionAsErrorOnErrorMessageLog = errorConfig.isMarkTransactionAsErrorOnErrorMessageLog();
		}

		private void applyEntityIgnoreLoggerMsgPatterns(EntityErrorConfiguration[] entityErrorConfigurations)
		{
			ADConcurrentHashMap<long?, StringMatch[]> ignoreLoggerMsgPatternsMap = new ADConcurrentHashMap<long?, StringMatch[]>();
			if (entityErrorConfigurations != null)
			{
				foreach (EntityErrorConfiguration errorConfig in entityErrorConfigurations)
				{
					long? btId = getBTId(errorConfig);
					if (isValidEntityId(btId))
					{
						object[] ignoreLoggerMsgPatterns = errorConfig.getIgnoreLoggerMsgPatterns();
						if (validSubConfig(ignoreLoggerMsgPatterns))
						{
							StringMatch[] ignoreLoggerMsgPatternsArray = errorConfig.getIgnoreLoggerMsgPatterns();
							// The per-BT patterns are sorted in place the same way as the
							// app-level ones before being stored.
							StringMatchUtil.sortByIncreasingCost(ignoreLoggerMsgPatternsArray);
							string ignoreLoggerMsgPatternPrintString = CollectionHelper.arrayToString(ignoreLoggerMsgPatternsArray);
							logger.Info($"Setting ignore logger msg patterns for BT[" + btId + "] to : " + ignoreLoggerMsgPatternPrintString);
							ignoreLoggerMsgPatternsMap.put(btId, ignoreLoggerMsgPatternsArray);
						}
					}
				}
			}
			errorRegistry.setEntityIgnoreLoggerMsgPatterns(ignoreLoggerMsgPatternsMap);
		}

		private IgnoreExceptionsConfiguration processEntityIgnoreException(EntityErrorConfiguration errorConfig)
		{
			long? btId = getBTId(errorConfig);
			string[] excludedExceptions = errorConfig.getIgnoreExceptions();
			string excludedExceptionString = CollectionHelper.arrayToString(excludedExceptions);
			logger.Info($"Adding ignore exception for BT[" + btId + "] to :" + excludedExceptionString);

			StringMatch[] matchArray = errorConfig.getIgnoreExceptionMsgPatterns();
			excludedExceptionString = CollectionHelper.arrayToString(matchArray);

            logger.Info($"Adding ignore message patterns for BT[" + btId + "] to :" + excludedExceptionString);

            // The registry builds the per-BT entry from both lists.
            // applyEntityIgnoreExceptionConfiguration only calls this when the ignore-exception
            // list is non-empty.
            return errorRegistry.createEntityIgnoreExceptions(excludedExceptions, matchArray, btId);
        }

		private bool isValidEntityId(long? entityId)
		{
			// getBTId returns -1 for rejected configurations, which this rejects because it is not
			// positive.
			return entityId != null && entityId > 0;
		}

		private bool validSubConfig(object[] subConfigArray)
		{
			// Null and zero-length arrays are both treated as "not configured", so such a BT gets
			// no entry for that setting.
			return subConfigArray != null && subConfigArray.Length > 0;
		}

		/// <summary>
		/// Example: entity type "BT" with id "42" gives 42. Entity type "APP", or a null id, gives
		/// -1, which isValidEntityId then rejects. The type comparison is an exact, case-sensitive
		/// string match.
		/// </summary>
		private long? getBTId(EntityErrorConfiguration config)
		{
			long btId = -1;
			if (config.getEntityId() != null && config.getEntityType().Equals("BT"))
			{
				btId = StringOperations.safeParseLong(config.getEntityId());
			}
			else
			{
				if (logger.IsDebugEnabled)
				{
                    logger.Debug($"Invalid EntityErrorConfiguration: {config}");
				}
			}
			return btId;
		}

		public virtual ErrorRegistry getErrorRegistry()
		{
			return errorRegistry;
		}

		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			logger.Info($"Setting Error Property [{propertyName}] to [{newPropertyValue}]");
			if (propertyName.Equals(STACK_TRACE_LINE_LIMIT))
			{
				// An unparsable value falls back to the current limit. For example, "abc" leaves
				// the limit unchanged.
				stackTraceGenerator.setStackTraceLineLimit(StringOperations.safeParseInteger(newPropertyValue, stackTraceGenerator.getStackTraceLineLimit()));
			}
			else if (propertyName.Equals(DONT_CAPTURE_URLS_FOR_USER_DEFINED_ERRORS))
			{
				// Empty or null values are ignored. An unparsable one keeps the current default.
				// The capturingErrorURLs flag is not recomputed here. It is refreshed when
				// setCapturingErrorURLs runs during the next applied configuration.
				if (newPropertyValue != null && newPropertyValue.Length > 0)
				{
					HttpErrorCodeConfig.setDefaultDontCaptureURL(StringOperations.safeParseBoolean(newPropertyValue, HttpErrorCodeConfig.getDefaultDontCaptureURL()));
				}
			}
			else if (propertyName.Equals("max-urls-per-error-code"))
			{
				// An unparsable value keeps the current count, which getMaxUrlsKeptPerErrorCode
				// returns.
				maxUrlsKeptPerErrorCode = StringOperations.safeParseInteger(newPropertyValue, maxUrlsKeptPerErrorCode);
			}
			else if (propertyName.Equals("max-error-add-registration-limit"))
			{
				if (!StringOperations.isEmpty(newPropertyValue))
				{
					// Unlike the other properties, an unparsable value falls back to the fixed
					// 500, not the current limit. For example, "abc" sets 500, while "0" or "-3"
					// only logs the warning below.
					int maxErrorsInREgistry = StringOperations.safeParseInteger(newPropertyValue, 500);
					if (maxErrorsInREgistry <= 0)
					{
						logger.Warn("max-error-add-registration-limit must be GT 0. Configuration will be ignored");
					}
					else
					{
						ErrorProcessor.setErrorADDRegistrationLimit(maxErrorsInREgistry);
					}
				}
			}
			else
			{
				logger.Warn($"Unknown property [{propertyName}] - Ignored");
			}
		}

		/// <summary>
		/// True until a configuration is applied, after which it mirrors that configuration's flag.
		/// </summary>
		private volatile bool markTransactionAsErrorOnErrorMessageLog = true;

		public virtual bool isMarkTransactionAsErrorOnErrorMessageLog()
		{
			return markTransactionAsErrorOnErrorMessageLog;
		}

		/// <summary>
		/// Starts at 50 and changes only through the "max-urls-per-error-code" property.
		/// </summary>
		private volatile int maxUrlsKeptPerErrorCode = 50;
		public virtual int getMaxUrlsKeptPerErrorCode()
		{
			return maxUrlsKeptPerErrorCode;
		}

		/// <summary>
		/// Recomputed by setCapturingErrorURLs in the constructor and after each app-level HTTP
		/// error-code update.
		/// </summary>
		private volatile bool capturingErrorURLs = false;

		public virtual bool isCapturingErrorURLs()
		{
			return capturingErrorURLs;
		}

		/// <summary>
		/// True when any app-level range asks to capture URLs, otherwise the HttpErrorCodeConfig
		/// static default. Per-BT ranges are not consulted.
		/// </summary>
		private void setCapturingErrorURLs()
		{
			bool captureErrorUrl = false;
			if (httpErrorCodeConfigs != null)
			{
				foreach (HttpErrorCodeConfig config in httpErrorCodeConfigs)
				{
					if (config.isCaptureURL())
					{
						captureErrorUrl = true;
						break;
					}
				}
			}
			if (!captureErrorUrl)
			{
				captureErrorUrl = HttpErrorCodeConfig.isCapturingErrorURLs();
			}
			capturingErrorURLs = captureErrorUrl;
		}

		public virtual HttpErrorCodeKey getHttpErrorCodeKey(int errorCode)
		{
			// The key is produced by the registry, so error codes map the same way here as in the
			// registry's own reporting.
			return errorRegistry.getHttpErrorCodeKey(errorCode);
		}

		public virtual LoggerRuleApplier getLoggerRuleApplier()
		{
			return loggerRuleApplier;
		}
	}

}
