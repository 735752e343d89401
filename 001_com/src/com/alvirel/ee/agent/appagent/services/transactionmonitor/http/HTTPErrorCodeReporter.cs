/*
 * Filters HTTP status codes seen by interceptors and turns the ones that count as errors into
 * error reports for the current business transaction. reportHTTPErrorCode finds the transaction,
 * either directly or through an async payload. It picks a matching error-code config (per
 * transaction, global, or a built-in default), may record the request URL in a bounded per-code
 * counter map, and hands an error object to the ErrorMonitor. A flag on the BT context blocks
 * nested reports; reportHTTPErrorCode sets it and only closeErrorReport clears it, so the two are
 * called as a pair. The min/max bounds and the per-URL switch arrive through setters at runtime.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.util;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http
{
	/// <summary>
	/// Marks the class as a holder of NodeProperty setters; the constructor registers this instance
	/// for those property changes.
	/// </summary>
	[NodePropertyListener(id = "HTTPErrorCodeReporter")]
	public class HTTPErrorCodeReporter
	{
		/// <summary>
		/// Lower bound on reported codes; null means no lower bound. It is volatile because
		/// setMinMaxErrors can replace it while reports are running.
		/// </summary>
		private volatile ADInteger minError;

		/// <summary>
		/// Upper bound; null means no upper bound. Both bounds are inclusive, so with min 400 and
		/// max 404 a 404 still passes.
		/// </summary>
		private volatile ADInteger maxError;

		/// <summary>
		/// Maps each error-code key to itself, so putIfAbsent hands back the instance already
		/// stored; that instance's value is the code's URL-to-counter map. The map holds at most
		/// 500 codes.
		/// </summary>
		private readonly ADConcurrentHashMap<HttpErrorCodeKey, HttpErrorCodeKey> httpErrorCounters;

		private static readonly ILogger logger = new LazyLogger("com.alvirel.HTTPErrorCodeInterceptorHelper");

		private const string UNKNOWN_URL = "Uncategorized";

		private const int HTTP_SUCCESS = 200;

		private readonly IConfigurationChannel configChannel;

		private readonly SensitiveDataScrubber sensitiveDataScrubber;

		private readonly dagger.Lazy<ErrorMonitor> errorMonitor;

		private readonly dagger.Lazy<TransactionMonitoringService> tms;

		private readonly AsyncPayloadContextMap asyncPayloadContextMap;

		/// <summary>
		/// When true, the captured URL is appended to the error message and passed on to the
		/// error-object factory.
		/// </summary>
		private volatile bool reportErrorCodePerUrl = false;

		public HTTPErrorCodeReporter(dagger.Lazy<ErrorMonitor> errorMonitor, dagger.Lazy<TransactionMonitoringService> tms, IConfigurationChannel configChannel, SensitiveDataScrubber sensitiveDataScrubber, IConfigManager configManager, AsyncPayloadContextMap asyncPayloadContextMap)
		{
			this.errorMonitor = errorMonitor;
			this.tms = tms;
			this.configChannel = configChannel;
			this.sensitiveDataScrubber = sensitiveDataScrubber;
			this.httpErrorCounters =  new BoundedConcurrentHashMap<HttpErrorCodeKey, HttpErrorCodeKey>(500, "TransactionMonitoringService", "HTTPErrorCodeInterceptorHelper-httpErrorCounters-limit");
			this.asyncPayloadContextMap = asyncPayloadContextMap;
			configManager.registerConfigPropertyChangeListener(this);
		}

		/// <summary>
		/// If payload is null, only the current thread's transaction is used.
		/// </summary>
		public virtual void reportHTTPErrorCode(int errorCode, object requestObject, URIExtractor uriExtractor, object payload)
		{
			// A 200 is never reported, nor is any code outside the configured bounds.
			if (errorCode == HTTP_SUCCESS || (minError != null && errorCode < minError.get()) || (maxError != null && errorCode > maxError.get()))
			{
				return;
			}
			// Nothing is reported while controller communication is inactive.
			if (!configChannel.isControllerCommunicationActive())
			{
				return;
			}
			// On a thread with no current transaction, an async context registered for the payload
			// supplies it. If neither yields one, reporting goes on with a null context and
			// business transaction id -1.
			ICurrentTransactionContext btCtx = tms.get().getTransactionMonitorInstance().getCurrentTransaction();
			if (btCtx == null && payload != null)
			{
				AsyncTransactionContext asyncTransactionContext = asyncPayloadContextMap.get(payload);
				if (asyncTransactionContext != null)
				{
					btCtx = asyncTransactionContext.getCtc();
				}
				else
				{
					logger.Debug("cannot find ctc for payload");
				}
			}
			// Only the first reported code per transaction counts: once setErrorCodeSet(true) has
			// run below, later codes for that transaction stop here.
			if (btCtx != null && btCtx.isErrorCodeSet())
			{
				return;
			}
			// Re-entrancy guard: further calls on this BT context return here until
			// closeErrorReport clears the flag, even after the early returns below.
			if (tms.get().getTransactionMonitorInstance().getBTContext().isInHttpErrorContext())
			{
				return;
			}
			tms.get().getTransactionMonitorInstance().getBTContext().setInHttpErrorContext(true);
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"reporting HTTP error code from error code interceptor [{errorCode}]");
			}
			long btId = fetchBusinessTransactionId(btCtx);
			HttpErrorCodeConfig[] errorCodeConfigs = getErrorCodeConfigs(btId);
			HttpErrorCodeConfig errorCodeConfig = null;
			bool isErrorTrxErr = false;
			bool isCaptureURL = false;
			// The first config whose isError matches wins. A matching disabled config suppresses
			// the report entirely, default codes included.
			foreach (HttpErrorCodeConfig lerrorCodeConfig in errorCodeConfigs)
			{
				if (lerrorCodeConfig.isError(errorCode))
				{
					if (lerrorCodeConfig.isDisabled())
					{
						return;
					}
					isErrorTrxErr = true;
					errorCodeConfig = lerrorCodeConfig;
					isCaptureURL = lerrorCodeConfig.isCaptureURL();
					break;
				}
			}
			// Built-in defaults apply only when enabled and no configured rule matched. A null
			// result means the code is not an error and nothing is reported.
			if (tms.get().getTransactionMonitorInstance().isEnableDefaultHTTPErrorCode() && errorCodeConfig == null)
			{
				errorCodeConfig = HttpErrorCodeConfig.getStaticErrorCode(errorCode);
				if (errorCodeConfig != null)
				{
					isErrorTrxErr = true;
					isCaptureURL = errorCodeConfig.isCaptureURL();
				}
			}
			string uri = null;
			// The URL is captured, and counted, only when both the service-wide flag and the
			// matched config ask for it.
			if (tms.get().getTransactionMonitorInstance().isCaptureErrorURLs() & isCaptureURL)
			{
				uri = captureErrorURLs(errorCode, requestObject, logger, uriExtractor);
			}
			if (errorCodeConfig != null)
			{
				string errorMessage = Convert.ToString(errorCode);
				// For example, a 404 with URL /shop/cart gives the message "404 - /shop/cart";
				// without per-URL reporting it stays "404".
				if (uri != null && reportErrorCodePerUrl)
				{
					errorMessage = errorMessage + " - " + uri;
				}
				IErrorObject errorObject = ErrorObjectFactory.getHttpErrorCodeErrorObject(errorCodeConfig, errorMessage, reportErrorCodePerUrl);
				// A null error object ends the call without reporting anything or marking the
				// transaction.
				if (errorObject != null)
				{
					errorObject.setErrorCode(errorCode);
					errorObject.setIsTransactionError(isErrorTrxErr);
					errorMonitor.get().reportError(errorObject);
					errorMonitor.get().reportSpanError(errorObject.getSummary(), btCtx);
					// Marking the transaction makes later calls for it return at the
					// isErrorCodeSet check.
					if (btCtx != null)
					{
						btCtx.setErrorCodeSet(true);
					}
				}
			}
		}

		/// <summary>
		/// For that id, a per-transaction config list replaces the global list entirely; the id -1
		/// is looked up like any other.
		/// </summary>
		protected internal virtual HttpErrorCodeConfig[] getErrorCodeConfigs(long btId)
		{
			ADMap<long?, HttpErrorCodeConfig[]> entityErrorCodes = errorMonitor.get().getEntityHttpErrorCodeConfigsMap().get();
			if (entityErrorCodes != null && entityErrorCodes.containsKey(new long?(btId)))
			{
				return entityErrorCodes.get(new long?(btId));
			}
			else
			{
				return errorMonitor.get().getHttpErrorCodes();
			}
		}

		/// <summary>
		/// Returns -1 when there is no context. If the context's own transaction gives no id (null
		/// transaction or id -1), the original context's transaction id is used instead.
		/// </summary>
		private static long fetchBusinessTransactionId(ICurrentTransactionContext ctc)
		{
			long businessTransactionId = -1;
			if (ctc == null)
			{
				return businessTransactionId;
			}
			if (ctc.getTransaction() != null)
			{
				businessTransactionId = ctc.getTransaction().getId();
			}
			if (businessTransactionId == -1 && ctc.getOriginalCTC() != null)
			{
				businessTransactionId = ctc.getOriginalCTC().getTransaction().getId();
			}
			return businessTransactionId;
		}

		/// <summary>
		/// Clears the flag set by reportHTTPErrorCode on the current BT context; until this runs,
		/// every later report on that context is skipped.
		/// </summary>
		public virtual void closeErrorReport()
		{
			tms.get().getTransactionMonitorInstance().getBTContext().setInHttpErrorContext(false);
		}

		public virtual void setMinMaxErrors(ADInteger minError, ADInteger maxError)
		{
			this.minError = minError;
			this.maxError = maxError;
		}

		/// <summary>
		/// Returns the scrubbed URI that was counted, "Uncategorized" when the per-code cap is
		/// reached, or null when no URI is found, in which case nothing is counted.
		/// </summary>
		private string captureErrorURLs(int errorCode, object servletResponse, ILogger logger, URIExtractor uriExtractor)
		{
			// A URI stored for this thread through HTTPInfo takes precedence over the extractor.
			string uri = HTTPInfo.getRequestURI();
			if (uri != null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Found URI from HTTPInfo: [{errorCode}] {uri}");
				}
			}
			else
			{
				uri = uriExtractor.getUri(logger, servletResponse);
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Found URI from ServletResponse: [{errorCode}] {(uri ?? "unknown")}");
				}
			}
			if (uri != null)
			{
				// The lookup key carries only the code. A missing entry is created from the
				// ErrorMonitor's key and raced in with putIfAbsent, and whichever instance won
				// supplies the URL map.
				HttpErrorCodeKey errorCodeKey = httpErrorCounters.get(new HttpErrorCodeKey(errorCode));
				ADConcurrentHashMap<string, IAgentAtomicInteger> errorUrlMap = errorCodeKey != null ? errorCodeKey.getValue() : null;
				if (errorUrlMap == null)
				{
					HttpErrorCodeKey httpErrorCodeKey = errorMonitor.get().getHttpErrorCodeKey(errorCode);
					HttpErrorCodeKey tempKey = httpErrorCounters.putIfAbsent(httpErrorCodeKey, httpErrorCodeKey);
					if (tempKey != null)
					{
						errorUrlMap = tempKey.getValue();
					}
					else
					{
						errorUrlMap = httpErrorCodeKey.getValue();
					}
				}
				// The scrubbed form serves as both the counter key and the return value.
				uri = sensitiveDataScrubber.scrubURI(uri, uri);
				IAgentAtomicInteger counter = errorUrlMap.get(uri);
				if (counter == null)
				{
					// For example, with a limit of 2 and /a and /b already counted, /c is counted
					// under "Uncategorized". That entry is added even at the cap, so a map can
					// hold one key more than the limit.
					if (errorUrlMap.Count >= errorMonitor.get().getMaxUrlsKeptPerErrorCode())
					{
						uri = UNKNOWN_URL;
						counter = errorUrlMap.get(uri);
					}
					if (counter == null)
					{
						counter = new AgentAtomicIntegerImpl(0);
						IAgentAtomicInteger tempCounter = errorUrlMap.putIfAbsent(uri, counter);
						if (tempCounter != null)
						{
							counter = tempCounter;
						}
					}
				}
				counter.incrementAndGet();
				return uri;
			}
			return null;
		}

		/// <summary>
		/// Returns the map itself, not a copy.
		/// </summary>
		public virtual ADConcurrentHashMap<HttpErrorCodeKey, HttpErrorCodeKey> getAllErrorURLs()
		{
			return httpErrorCounters;
		}


	    /// <summary>
	    /// Bound to the enable-http-error-code-url-report property, default false; a new value
	    /// applies to reports that start after it is set.
	    /// </summary>
	    [NodeProperty(defaultValue = "false", key = "enable-http-error-code-url-report", description = "sets whether url should be reported for detected http error code")]

		public virtual void setReportErrorCodePerUrl(bool reportErrorCodePerUrl)
		{
			this.reportErrorCodePerUrl = reportErrorCodePerUrl;
		}
	}
}
