/*
 * Builds the error objects the agent reports from exceptions, error-page configs, HTTP error codes
 * and logger messages, and decides which exceptions and logger messages are ignored. Ignore rules
 * live in atomic references that the setters replace whole. There is one application-wide rule
 * set, plus maps keyed by business transaction id. Each lookup uses the id's own entry when its
 * key is present and otherwise falls back to the application-wide rules. getErrorObject returns
 * null for exceptions the registered ErrorRegistryConfig ignores, so registerErrorRegistryConfig
 * must run first. Other exceptions are wrapped in a scrubber-aware proxy, and the ignore rules
 * only decide whether the error counts as a transaction error.
 */
using AlviRel.Log;
using AlviRel.Utils.Collections;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.spi;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using System.Linq;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public class ErrorObjectFactory
	{
        /// <summary>
        /// Set only by registerErrorRegistryConfig; getErrorObject reads it for every exception
        /// without a null check.
        /// </summary>
        private static IAgentAtomicReference<ErrorRegistryConfig> errorRegistryConfig;

        /// <summary>
        /// Keyed by the context string and bounded to 500 entries; once created, one
        /// HttpErrorCodeObject is reused for each context.
        /// </summary>
        private static ADConcurrentHashMap<string, HttpErrorCodeObject> httpErrorCodeCache = new BoundedConcurrentHashMap<string, HttpErrorCodeObject>(500, "TransactionMonitoringService", "ErrorObjectFactory-httpErrorCodeCache-limit");

        private static ILogger logger = new LazyLogger("com.alvirel.tm.error.ErrorObjectFactory");

		/// <summary>Contains collection of exception type that falls into error category
		/// 
		/// </summary>
		private static IAgentAtomicReference<IgnoreExceptionsConfiguration> ignoreExceptionConfigurationAtomicReference = new AgentAtomicReferenceImpl<IgnoreExceptionsConfiguration
			>();

		/// <summary>
		/// Ignore configurations keyed by business transaction id. setEntityIgnoreExceptionMapping
		/// swaps in the whole map at once.
		/// </summary>
		private static readonly IAgentAtomicReference<ADConcurrentHashMap<long?, IgnoreExceptionsConfiguration>> entityIgnoreExceptionMap = new AgentAtomicReferenceImpl
			<ADConcurrentHashMap<long?, IgnoreExceptionsConfiguration>>();

		/// <summary>
		/// Application-wide logger message patterns used by isMessageIgnored when no per-id entry
		/// applies; null means no message is ignored.
		/// </summary>
		private static IAgentAtomicReference<StringMatch[]> ignoreLoggerMsgPatternSet = new AgentAtomicReferenceImpl
			<StringMatch[]>();

		/// <summary>
		/// Per-id logger message patterns; an id's entry replaces the application-wide patterns for
		/// that id rather than adding to them.
		/// </summary>
		private static readonly IAgentAtomicReference<ADConcurrentHashMap<long?, StringMatch
			[]>> entityIgnoreLoggerMsgPatternMap = new AgentAtomicReferenceImpl<ADConcurrentHashMap
			<long?, StringMatch[]>>();

		/// <summary>
		/// All members are static, so the constructor is private.
		/// </summary>
		private ErrorObjectFactory()
		{
		}

		/// <summary>
		/// Container class for lazy initializing <see cref="SensitiveDataScrubber"/>.
		/// Note that we can't do anything with the Injector, Service locator, etc.
		/// because this is very basic functioninality that almost every service has to
		/// have access to.  That means anything we could look up in the lifecycle would
		/// be basically constant, isn't needed for any other classes, and therefore
		/// isn't worth creating an injectable version of.  Statics it is then.
		/// </summary>
		private class SensitiveDataScrubberHelper
		{
			/// <summary>
			/// Assigned once by the static constructor, which runs on first access through
			/// getSensitiveDataScrubberInstance.
			/// </summary>
			public static readonly SensitiveDataScrubber INSTANCE;

			static SensitiveDataScrubberHelper()
			{
				/**
				* We check to make sure the injector has been created.  If it has not been and we
				* have errors, this means we are probably in a unit test context, which is fine
				* because we don't want to set it in unit tests due to the complexities that large
				* scale injection would make.  We log the error but let execution continue because
				* we have a default version of SensitiveDataScrubber.
				*/
				if (LifeCycleManager.getInjector() != null)
				{
					INSTANCE = LifeCycleManager.getInjector().getSensitiveDataScrubber();
				}
				else
				{
					logger.Error(new Exception(), "SensitiveDataScrubber was not properly initialized, "
						 + "data will not be properly masked.");
					INSTANCE = new SensitiveDataScrubber();
				}
			}
		}

		/// <summary>
		/// Replaces the application-wide exception configuration in one atomic set, so readers see
		/// either the old configuration or the new one, never a mix.
		/// </summary>
		public static void setIgnoreExceptions(string[] ignoredExceptionClassNames, StringMatch[]
			 ignoredMsgPatterns)
		{
			IgnoreExceptionsConfiguration ieAppConfig = new IgnoreExceptionsConfiguration(ignoredExceptionClassNames
				, ignoredMsgPatterns);
			ErrorObjectFactory.ignoreExceptionConfigurationAtomicReference.set(ieAppConfig);
		}

		public static IAgentAtomicReference<ADConcurrentHashMap<long?, IgnoreExceptionsConfiguration
			>> getEntityIgnoreExceptionMap()
		{
			return entityIgnoreExceptionMap;
		}

		public static IAgentAtomicReference<ADConcurrentHashMap<long?, StringMatch[]>> getEntityIgnoreLoggerMsgPatternMap
			()
		{
			return entityIgnoreLoggerMsgPatternMap;
		}

		/// <summary>
		/// Only builds the configuration and does not store it; it takes effect once placed in a
		/// map passed to setEntityIgnoreExceptionMapping.
		/// </summary>
		public static IgnoreExceptionsConfiguration createEntityIgnoreExceptions(string[]
			 ignoredExceptionClassNames, StringMatch[] ignoredMsgPatterns, long? entityId)
		{
			return new IgnoreExceptionsConfiguration(ignoredExceptionClassNames, ignoredMsgPatterns
				);
		}

		public static void setEntityIgnoreExceptionMapping(ADConcurrentHashMap<long?, IgnoreExceptionsConfiguration
			> entityIdIgnoreExceptionMap)
		{
			entityIgnoreExceptionMap.set(entityIdIgnoreExceptionMap);
		}

		public static void setIgnoreLoggerMsgPatterns(StringMatch[] ignoreLoggerMsgPatterns
			)
		{
			ignoreLoggerMsgPatternSet.set(ignoreLoggerMsgPatterns);
		}

		public static void setEntityIgnoreLoggerMsgPatterns(ADConcurrentHashMap<long?, StringMatch
			[]> entityIgnoreLoggerMap)
		{
			entityIgnoreLoggerMsgPatternMap.set(entityIgnoreLoggerMap);
		}

        /// <summary>
        /// Checks whether the exception needs to be ignored
        /// This is a performance sensitive function
        /// </summary>
        /// <param name="t">Exception that is to be checked</param>
        private static bool ignore(Exception t, long btId)
        {
            // Read into a local once, so containsKey and get below use the same map even if a
            // setter swaps it meanwhile.
            ADConcurrentHashMap<long?, IgnoreExceptionsConfiguration> entityIdIgnoreExceptionMap = entityIgnoreExceptionMap.get();
            if (entityIdIgnoreExceptionMap != null && entityIdIgnoreExceptionMap.containsKey(btId))
            {
                IgnoreExceptionsConfiguration ignoreExceptionsConfiguration = entityIdIgnoreExceptionMap.get(btId);
                // An id's own configuration replaces the application-wide one entirely; the two
                // are never merged.
                return shouldIgnoreException(t, ignoreExceptionsConfiguration);
            }
            return shouldIgnoreException(t, ignoreExceptionConfigurationAtomicReference.get());
        }

        /// <summary>
        /// Checks run in order: the "*" wildcard entry by message only, then the entry for the
        /// exact class name, then the inner-exception walk when that property is on. A null
        /// configuration yields false.
        /// </summary>
        private static bool shouldIgnoreException(Exception t, IgnoreExceptionsConfiguration
             ignoreExceptionsConfiguration)
        {
            bool traceEnabled = logger.IsTraceEnabled;
            if (ignoreExceptionsConfiguration != null)
            {
                IgnoreExceptionConfig ignoreExceptionConfig;
                if (ignoreExceptionsConfiguration.allExceptionsWildcardPresentField)
                {
                    // When the wildcard flag is set, the "*" entry is expected to exist. If its
                    // message does not match, control falls through to the class name check
                    // instead of returning false.
                    ignoreExceptionConfig = ignoreExceptionsConfiguration.ignoredExceptions.get("*");
                    if (ignoreExceptionConfig.patternMatchFoundInMessage(t))
                    {
                        return true;
                    }
                    else
                    {
                        if (traceEnabled)
                        {
                            logger.Trace("Wild card * present in exception class but did not match");
                        }
                    }
                }
                string exceptionClassName = ReflectionUtilityCommon.getName(t.GetType());
                ignoreExceptionConfig = ignoreExceptionsConfiguration.ignoredExceptions.get(exceptionClassName);
                if (ignoreExceptionConfig != null)
                {
                    // Lookup is by exact type name, so an entry with neither causes nor patterns
                    // ignores that type only, not its subclasses.
                    if (!ignoreExceptionConfig.causeConfigured && !ignoreExceptionConfig.msgPatternConfigured)
                    {
                        // no causes and message patterns are configured hence ignore exception
                        return true;
                    }
                    else
                    {
                        if (ignoreExceptionConfig.msgPatternConfigured)
                        {
                            if (ignoreExceptionConfig.causeConfigured)
                            {
                                // With both configured, message and cause must match together;
                                // otherwise control continues to the message-only check below.
                                if (ignoreExceptionConfig.messageAndCauseMatchFoundInException(t))
                                {
                                    return true;
                                }
                            }
                            Exception exceptionCause = t.InnerException;
                            // cause not configured
                            if (traceEnabled && !ignoreExceptionConfig.causeConfigured && exceptionCause != null && exceptionCause != t)
                            {
                                logger.Trace("Cause not configured but cause in exception is not empty.");
                            }
                            // The message-only match counts only when the exception has no inner
                            // exception, or its inner is itself. An exception that has a real
                            // cause can be ignored here only through the combined check above.
                            if ((exceptionCause == null || exceptionCause == t) && ignoreExceptionConfig.patternMatchFoundInMessage(t))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (traceEnabled)
                            {
                                logger.Trace("The ignore message pattern is not configured while the cause is configured.  So unable to ignore the exception");
                            }
                        }
                    }
                }
                // nested exception 
                if (IgnoreNestedExceptionMessageConfig.isPropertyEnabled())
                {
                    // When the property is on, this result is final; when it is off, reaching the
                    // end returns false.
                    return shouldIgnoreNestedExceptionMessage(t, ignoreExceptionsConfiguration);
                }
            }
            return false;
        }

        /// <summary>
        /// Walks the inner-exception chain and builds a colon-joined key of class names. At each
        /// level it tries the plain class entry by message, then the chained entry by the key built
        /// so far. For A wrapping B, the keys are "A" and then "A:B".
        /// </summary>
        internal static bool shouldIgnoreNestedExceptionMessage(Exception t, IgnoreExceptionsConfiguration
             ignoreExceptionsConfiguration)
        {
            int depth = 0;
            int maxDepth = IgnoreNestedExceptionMessageConfig.getDepth();
            // key field
            StringBuilder key = new StringBuilder();
            // depth starts at 0 and the test is <=, so a maxDepth of 2 examines three exceptions:
            // the top one, its inner and that one's inner.
            while (t != null && depth <= maxDepth)
            {
                string className = ReflectionUtilityCommon.getName(t.GetType());
                key.Append(className);
                // check top level class exception name
                IgnoreExceptionConfig ignoreExceptionConfig = ignoreExceptionsConfiguration.ignoredExceptions.get(className);
                if (ignoreExceptionConfig != null)
                {
                    // pattern matching for top-level exception class name
                    if (ignoreExceptionConfig.patternMatchFoundInMessage(t))
                    {
                        // when toplevel exception is configured for silent ignoire, then issue wont be reported
                        logger.Debug(StringSupport.Concat("Found exception ignore config for class ", className));
                        return true;
                    }
                }

                // check nested exception configurations
                IgnoreExceptionConfig nestedExceptionConfig = ignoreExceptionsConfiguration.ignoredChainedExceptions.get(key.ToString());
                if (nestedExceptionConfig != null)
                {
                    if (nestedExceptionConfig.patternMatchFoundInMessage(t, 1))
                    {
                        logger.Debug(StringSupport.Concat("Found exception ignore config for class ", key));
                        return true;
                    }
                }
                t = t.InnerException;
                depth++;
                // The separator added after each level lets the next class name extend the key,
                // for example "A" becomes "A:" and then "A:B".
                key.Append(":");
            }
            // mathcing not found
            return false;
        }

        /// <summary>
        /// Dispatches on runtime type: Exception, ErrorPageConfig and AgentInternalError are
        /// handled, and any other type, including null, ends in ArgumentException.
        /// </summary>
        public static IErrorObject getErrorObject(object errorObject, string context, long? btId)
        {
            SensitiveDataScrubber scrubber = getSensitiveDataScrubberInstance();
            if (errorObject is Exception)
            {
                Exception throwable = (Exception)errorObject;
                // Callers must handle a null result, which means the exception is dropped
                // completely.
                if ((errorRegistryConfig.get()).ignoreException(throwable))
                {
                    return null;
                }
                ICurrentTransactionContext btCtc = ((ITransactionMonitor)TransactionMonitoringService.getTransactionMonitor()).getCurrentTransaction();
                ThrowableErrorObject throwableErrorObject = new ThrowableErrorObject(throwable, context);
                ADHashSet<SensitiveMessageConfig> matches = scrubber.getFiltersForObject(throwableErrorObject);
                ProxyErrorObject errObj = new ProxyErrorObject(throwableErrorObject, matches);
                // Without a current transaction, the error is marked as an application error event
                // and the business id resolves to -1.
                if (btCtc == null)
                {
                    errObj.setApplicationErrorEvent(true);
                }
                long businessTxId = getBusinessTransactionId(btCtc);
                // The ignore rules do not drop the error here; they only clear the
                // transaction-error flag, and the object is still returned.
                if (ignore(throwable, businessTxId))
                {
                    errObj.setIsTransactionError(false);
                }
                else
                {
                    errObj.setIsTransactionError(true);
                }
                return errObj;
            }
            else
            {
                if (errorObject is ErrorPageConfig)
                {
                    ErrorPageConfig errorURLObj = (ErrorPageConfig)errorObject;
                    // Error pages are masked directly by the scrubber instead of going through
                    // ProxyErrorObject.
                    return scrubber.maskErrorObjectIfSensitive(new ErrorPageObject(errorURLObj, context));
                }
                else
                {
                    if (errorObject is AgentInternalError)
                    {
                        // Internal agent errors are returned as they are, without scrubbing.
                        return (IErrorObject)errorObject;
                    }
                }
            }
            throw new ArgumentException(errorObject + " is not an supported error object type");
        }

        public static IErrorObject getHttpErrorCodeErrorObject(object errorObject, string context, bool reportUrl)
        {
            // The cast is unchecked, so an argument of another type throws InvalidCastException.
            HttpErrorCodeConfig httpErrorCodeConfig = (HttpErrorCodeConfig)errorObject;
            // if result is non-null and we do not need
            // to report url then send back
            if (httpErrorCodeConfig.getHttpErrorCodeObject() != null && !reportUrl)
            {
                return httpErrorCodeConfig.getHttpErrorCodeObject();
            }
            HttpErrorCodeObject retVal = httpErrorCodeCache.get(context);
            if (retVal == null)
            {
                retVal = new HttpErrorCodeObject(httpErrorCodeConfig, context);
                httpErrorCodeCache.put(context, retVal);
            }
            return retVal;
        }

        public static IErrorObject getLoggerMessageErrorObject(string loggerName, string message
             , string errorKey, int nextErrorLogId)
        {
            SensitiveDataScrubber scrubber = getSensitiveDataScrubberInstance();
            // The message is masked by the scrubber before the object is returned.
            LoggerMessageErrorObject loggerMessageErrorObject = new LoggerMessageErrorObject(loggerName, message, errorKey, nextErrorLogId);
            return scrubber.maskErrorObjectIfSensitive(loggerMessageErrorObject);
        }

        /// <summary>
        /// The current transaction's id is preferred; the original context's id is used only while
        /// the result is still -1. Without a context, or with neither id available, the result
        /// stays -1.
        /// </summary>
        private static long getBusinessTransactionId(ICurrentTransactionContext ctc)
        {
            long businessTxId = -1;
            if (ctc == null)
            {
                return businessTxId;
            }
            if (ctc.getTransaction() != null)
            {
                businessTxId = ctc.getTransaction().getId();
            }
            if (businessTxId == -1)
            {
                if (ctc.getOriginalCTC() != null)
                {
                    businessTxId = ctc.getOriginalCTC().getTransaction().getId();
                }
            }
            return businessTxId;
        }

        /// <summary>
        /// Same selection as the exception ignore: an id's own patterns replace the
        /// application-wide ones.
        /// </summary>
        public static bool isMessageIgnored(string message, long btId)
        {
            ADConcurrentHashMap<long?, StringMatch[]> entityIdIgnoreLoggerMessageMap = entityIgnoreLoggerMsgPatternMap.get();
            if (entityIdIgnoreLoggerMessageMap != null && entityIdIgnoreLoggerMessageMap.containsKey(btId))
            {
                StringMatch[] ignoreLoggerMsgPatterns = entityIdIgnoreLoggerMessageMap.get(btId);
                return shouldIgnoreMessage(message, ignoreLoggerMsgPatterns);
            }
            return shouldIgnoreMessage(message, ignoreLoggerMsgPatternSet.get());
        }

        /// <summary>
        /// Returns true on the first matching pattern; null patterns, or no match, give false.
        /// </summary>
        public static bool shouldIgnoreMessage(string message, StringMatch[] ignoreLoggerMsgPatterns
             )
        {
            if (ignoreLoggerMsgPatterns != null)
            {
                for (int patternIndex = 0; patternIndex < ignoreLoggerMsgPatterns.Length; patternIndex++)
                {
                    StringMatch stringMatch = ignoreLoggerMsgPatterns[patternIndex];
                    if (stringMatch.matchString(message))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static void registerErrorRegistryConfig(ErrorRegistryConfig config)
        {
            // Each call installs a new atomic reference instead of setting the existing one.
            errorRegistryConfig = new AgentAtomicReferenceImpl<ErrorRegistryConfig>(config);
        }

        /// <summary>
        /// Gets the instance of the whole system's sensitive scrubber. using the service locator is the wrong thing
        /// to do here, becase this is too low in the object tree for this pattern to make sense. So yeah, we call it
        /// directly and accept the short comings of that.
        /// </summary>
        public static SensitiveDataScrubber getSensitiveDataScrubberInstance()
        {
            // The first call runs the helper's static constructor, which picks the injector's
            // scrubber or a default one.
            return SensitiveDataScrubberHelper.INSTANCE;
        }
	}
}
