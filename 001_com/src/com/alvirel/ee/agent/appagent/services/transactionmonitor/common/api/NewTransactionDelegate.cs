/*
 * Acts as the agent's public entry point for marking transactions, and forwards each call to one
 * of four helpers. NewTransactionDelegateInternal begins, continues, ends and annotates
 * transactions. CustomExternalCallDelegate handles external calls, and the transaction id manager
 * handles id lookups and hot disable. A NewTransactionMonitorHelperLanguageSpecific instance
 * tracks forked jobs against their TransactionIdentificationContext. Most entry points reject
 * empty input, return null or false when isNotInitialized() reports true, forward the call, and
 * turn any exception into a logged error with a null or false result. The nested stale-entry
 * listener is given to the job tracker; when the tracker's reference map drops a context as stale,
 * the listener ends and reports that context's async segment.
 */
using System;
using System.Collections.Generic;

using AlviRel.Log;



namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
	using IServiceConfig = com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfig;
	using IServiceConfigData = com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfigData;
	using IBCIEngineService = com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService;
	using AsyncCorrelationADDRepository = com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.AsyncCorrelationADDRepository;
	using AsyncTransactionUtil = com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.AsyncTransactionUtil;
	using AsyncPayloadContextMap = com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.AsyncPayloadContextMap;
	using AsyncMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.AsyncMetricReporter;
	using ComponentLink = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLink;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using TransactionCorrelator = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.TransactionCorrelator;
	using IErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject;
	using ErrorObjectFactory = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorObjectFactory;
	using ServiceEndpointDetector = com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndpointDetector;
	using IServiceEndpointDetector = com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.IServiceEndpointDetector;
	using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<string, string>;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using UUIDUtils = com.alvirel.ee.util.uuid.UUIDUtils;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;

	using ITransactionDemarcator = com.alvirel.apm.appagent.api.ITransactionDemarcator;


	// breakup this class to simplify compilation, this class will just be a pass thru delegate
	public class NewTransactionDelegate : ATransactionDelegate, ITransactionDelegate, ITransactionDemarcator, IBTDataLifecycleListener
	{

	/// <summary>
	/// Static, so the nested stale-entry listener logs through this same logger.
	/// </summary>
	private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.NewTransactionDelegate");

	/// <summary>
	/// Does the real transaction bookkeeping; nearly every begin, continue, end and per-thread
	/// property call below ends up here.
	/// </summary>
	private readonly NewTransactionDelegateInternal delegateInternal;

	private readonly CustomExternalCallDelegate customExternalCallDelegate;

	/// <summary>
	/// The constructor passes this same instance to the internal delegate, so both work against one
	/// id manager.
	/// </summary>
	private readonly ITransactionIdManager transactionIdManager;

	/// <summary>
	/// Matched as a substring of component ids, not as a whole id, when
	/// hasInvalidCallerChainForServiceProxy compares caller chains.
	/// </summary>
	private const string UNRESOLVED = "UNRESOLVED";

	/// <summary>
	/// The current caller chain needs at least this many links (2) before adjacent links can be
	/// compared; a payload chain shorter than this takes the single-link branch.
	/// </summary>
	private const int UNRESOLVED_UPSTREAM_CALLER_CHAIN_MIN_LEN = 2;

	private readonly NewTransactionMonitorHelperLanguageSpecific tmhls;

	/// <summary>
	/// Built before tmhls because the helper takes it in its constructor; it is called back with
	/// each TransactionIdentificationContext that the helper's map drops as stale.
	/// </summary>
	private readonly com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.StaleEntryListener<TransactionIdentificationContext> staleEntryListener;

		public NewTransactionDelegate(IConfigManager configManager, IAgentSchedulerManager schedulerManager, NewTransactionIdManager idManager, CustomExternalCallDelegate customExternalCallDelegate, AsyncCorrelationADDRepository asyncCorrelationADDRepository, AsyncPayloadContextMap asyncPayloadContextMap, ThreadLocalManager threadLocalManager, AsyncTransactionUtil asyncTransactionUtil, DisablingHeaderReader disablingHeaderReader, ServiceEndpointDetector serviceEndpointDetector, dagger.Lazy<TransactionMonitoringService> tms)
		{
			// Reads the TransactionMonitoringService configuration once, at construction;
			// serviceConfigChanged does nothing, so later changes do not reach the internal
			// delegate through this class.
			IServiceConfig tMSCfg = configManager.getServiceConfig("TransactionMonitoringService").getConfiguration();
			this.transactionIdManager = idManager;

			this.delegateInternal = new NewTransactionDelegateInternal(configManager, schedulerManager, tMSCfg.getConfigProperties(), this.transactionIdManager, asyncCorrelationADDRepository, asyncPayloadContextMap, threadLocalManager, asyncTransactionUtil, disablingHeaderReader, serviceEndpointDetector);
			// The service is held through a lazy reference and resolved only when a stale entry is
			// removed, not while this delegate is being built.
			this.staleEntryListener = new NewTransactionDelegateStaleEntryListener(tms);
			this.tmhls = new NewTransactionMonitorHelperLanguageSpecific(staleEntryListener);
			this.customExternalCallDelegate = customExternalCallDelegate;
		}

	public virtual ITransactionIdManager getTransactionIdManager()
	{
		return transactionIdManager;
	}

	public virtual void serviceConfigChanged(IServiceConfigData serviceConfigData)
	{
		// do nothing
	}

	public virtual void start(IBCIEngineService bciEngine)
	{
		// Starts only the custom external-call delegate; the bci engine argument is not passed on.
		customExternalCallDelegate.start();
	}

	public virtual void disposeTransaction()
	{
		// Disposing reuses the hot-disable path, so the internal delegate and the id manager are
		// both told to disable.
		onTransactionMonitorHotDisable();
	}

	public virtual int getApiTransactionTimeout()
	{
		return delegateInternal.getApiTransactionTimeout();
	}

	public virtual int getThreadActivityTimeout()
	{
		return delegateInternal.getThreadActivityTimeout();
	}

	public virtual TransactionIdentificationContext trackJob(object trackedObject, TransactionIdentificationContext transactionIdentificationContext)
	{
		// Both track methods pass straight to the helper and return its result unchanged, with no
		// initialization check.
		return tmhls.trackForkedJobInstance(trackedObject, transactionIdentificationContext);
	}

	public virtual TransactionIdentificationContext trackJobIfAbsent(object trackedObject, TransactionIdentificationContext transactionIdentificationContext)
	{
		return tmhls.trackForkedJobInstanceIfAbsent(trackedObject, transactionIdentificationContext);
	}

	/// <summary>
	/// Tracks the job for the transaction registered under the identifier; an unknown identifier
	/// tracks nothing.
	/// </summary>
	public virtual void trackForkedJobInstance(object trackedObject, string transactionIdentifier)
	{
		// A null job or a null identifier returns at once, without touching the id manager.
		if (trackedObject == null || transactionIdentifier == null)
		{
			return;
		}
		// Builds the lookup key with the flag false; continueTransactionAndAddCurrentThread builds
		// its key from a header with true.
		ICurrentTransactionContext context = transactionIdManager.getTransactionContext(new TransactionIdentifier(transactionIdentifier, false));
		// The identification context is what gets tracked against the job, so a context without
		// one is skipped silently.
		if (context != null && context.getTransactionIdentificationContext() != null)
		{
			trackJob(trackedObject, context.getTransactionIdentificationContext());
		}
	}

	public virtual bool containsJob(object trackedObject)
	{
		return tmhls.containsForkedJobInstance(trackedObject);
	}
	public virtual TransactionIdentificationContext removeAndGetTrackedJob(object trackedObject)
	{
		// Returns whatever the helper's lookup yields for the object; null handling is left to the
		// helper.
		return tmhls.lookupForkedJobInstance(trackedObject);
	}

	public virtual long getTMHLSLookup()
	{
		// Exposes the helper's lookup counter.
		return tmhls.getLookups();
	}

    public virtual void onTransactionMonitorHotDisable()
	{
		// The internal delegate is disabled first, then the id manager.
		delegateInternal.onTransactionMonitorHotDisable();
		transactionIdManager.onTransactionMonitorHotDisable();
	}

	public virtual void onTransactionMonitorHotEnable()
	{
		// do nothing
	}

	public virtual void onResetTransactionId(string oldTransactionId, string newTransactionId)
	{
		delegateInternal.onResetTransactionId(oldTransactionId, newTransactionId);
	}

	public virtual void removeFromTransactionWatchList(ICurrentTransactionContext context)
	{
		// Contexts that have no identification context never reach the internal delegate.
		if (context != null && context.getTransactionIdentificationContext() != null)
		{
			delegateInternal.removeFromTransactionWatchList(context);
		}
	}

	public virtual string beginExternalCall(ADMap invokedServiceIdentifyingProperties, string invokedServiceDisplayName, bool synchronous)
	{
		// External calls have no initialization check or catch in this class, so exceptions from
		// the custom delegate reach the caller.
		return customExternalCallDelegate.beginExternalCall(invokedServiceIdentifyingProperties, invokedServiceDisplayName, synchronous);
	}

	public virtual string beginExternalCall(string invokedServiceIdentifyingName, string invokedServiceDisplayName, bool synchronous)
	{
		return customExternalCallDelegate.beginExternalCall(invokedServiceIdentifyingName, invokedServiceDisplayName, synchronous);
	}

	public virtual void endExternalCall(bool error, string errorDetail)
	{
		customExternalCallDelegate.endExternalCall(error, errorDetail);
	}

	public virtual string beginContinuingTransactionAndAddCurrentThread(string alviRelTransactionHeader, string uniqueIdentifierForTransaction)
	{
		// An empty header ends the call with null before the initialization check; the message is
		// logged only when debug is on.
		if (StringOperations.isEmpty(alviRelTransactionHeader))
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug("beginContinuingTransactionAndAddCurrentThread :: alviRelTransactionHeader is empty");
			}
			return null;
		}

		try
		{

			// isNotInitialized is inherited; when it reports true, the call returns null without
			// doing anything.
			if (isNotInitialized())
			{
				return null;
			}
			// Passes false here, while beginContinuingTransaction passes true to the same internal
			// method; the caller's identifier is forwarded as given, not parsed from the header.
			return delegateInternal.beginContinuingTransaction(alviRelTransactionHeader, uniqueIdentifierForTransaction, false);
		}
		catch (Exception t)
		{
				// The exception is logged with both inputs and becomes a null result, so
				// instrumented code does not see it.
				logger.Error(t, $"Error in beginContinuingTransactionAndAddCurrentThread with alviRelTransactionHeader [{alviRelTransactionHeader}], uniqueIdentifierForTransaction [{uniqueIdentifierForTransaction}]");
			return null;
		}
	}

	public virtual bool beginOrContinueTransactionAndAddCurrentThread(string transactionName, string uniqueIdentifierForTransaction, string txHeader, string entryPointType)
	{
		TransactionMonitor currentTransactionMonitorLS = TransactionMonitoringService.getTransactionMonitor();
		// There is no try here, so an exception from the correlator reaches the caller; the two
		// delegated calls below catch their own exceptions.
		bool result = TransactionCorrelator.processContinuingTransaction(txHeader, currentTransactionMonitorLS, true);
		// True means the header was accepted for continuing: the header's transaction is continued
		// and true is returned. Otherwise a new originating transaction named transactionName is
		// started and false is returned, so the result tells the caller which path ran.
		if (result)
		{
			//takes care of moving to disconnected state and reconnection from all customer apps, just continue it here
			continueTransactionAndAddCurrentThread(txHeader, uniqueIdentifierForTransaction);
			return result;
		}
		//This can happen only for request received on async branch i.e. may be JMS, just start a new transaction
		beginOriginatingTransactionAndAddCurrentThread(transactionName, uniqueIdentifierForTransaction, entryPointType);
		return result;
	}

	public virtual TransactionIdentificationContext beginContinuingTransactionAndAddCurrentThread(TransactionIdentificationContext transactionIdentificationContext)
	{
		// A null context is logged at debug level only and returns null.
		if (transactionIdentificationContext == null)
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug("beginContinuingTransactionAndAddCurrentThread :: transactionIdentificationCtx is empty");
			}
			return null;
		}

		try
		{

			if (isNotInitialized())
			{
				return null;
			}
			// Same internal method as the header overload, with the context in place of header and
			// identifier; the flag is again false.
			return delegateInternal.beginContinuingTransaction(transactionIdentificationContext, false);
		}
		catch (Exception t)
		{
				logger.Error(t, $"Error in beginContinuingTransactionAndAddCurrentThread with transactionIdCtx {transactionIdentificationContext}");
			return null;
		}
	}

	public virtual bool endContinuingTransactionAndRemoveCurrentThread()
	{
		return endContinuingTransactionAndRemoveCurrentThread(null);
	}

	/// <summary>
	/// The no-argument overload comes here with null, which means a normal end with nothing
	/// reported.
	/// </summary>
	public virtual bool endContinuingTransactionAndRemoveCurrentThread(System.Exception unhandledError)
	{
		try
		{

			if (isNotInitialized())
			{
				return false;
			}
			// Uses the current thread's transaction; with no context, or no identification
			// context, the call returns false and no error is reported.
			ICurrentTransactionContext currentTransactionCtxt = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
			if (currentTransactionCtxt == null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("In endContinuingTransactionAndRemoveCurrentThread(),  no transaction contxt associated with current thread");
				}
				return false;
			}

			TransactionIdentificationContext idCtx = currentTransactionCtxt.getTransactionIdentificationContext();

			if (idCtx == null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("In endContinuingTransactionAndRemoveCurrentThread(),  no transaction id associated with current thread");
				}
				return false;
			}

			// The error is reported before the end call, while the thread's transaction context is
			// still current.
			if (unhandledError != null)
			{
				IErrorObject errorObject = ErrorObjectFactory.getErrorObject(unhandledError, null, -1L);
				TransactionMonitoringService.getTransactionMonitor().getErrorMonitor().reportError(errorObject);
			}
			// Ends by identification context with the flag false; endContinuingTransaction passes
			// the header itself with true.
			return delegateInternal.endContinuingTransaction(idCtx, false);
		}
		catch (Exception t)
		{
			logger.Error(t, "Error in endContinuingTransactionAndRemoveCurrentThread");
			return false;
		}
	}

	public virtual string getUniqueIdentifierForTransaction()
	{

		try
		{

			if (isNotInitialized())
			{
				return null;
			}

			// Reads the id bound to the current thread; a null result also covers the
			// not-initialized and failure cases, which both
			// endOriginating...AndRemoveCurrentThread methods treat as "no transaction".
			return TransactionMonitoringService.getTransactionIdManager().getCurrentTransactionId();

		}
		catch (Exception t)
		{
			logger.Error(t, "In getUniqueIdentifierForTransaction error in retrieving transaction id");
			return null;
		}
	}

	public virtual bool setUniqueIdentifierForTransaction(string newUniqueIdentifierForTransaction)
	{
		// Unlike most methods here, empty input throws ArgumentException, and it is thrown before
		// the try, so the catch below does not swallow it.
		if (StringOperations.isEmpty(newUniqueIdentifierForTransaction))
		{
			throw new System.ArgumentException("Error in input, newUniqueIdentifierForTransaction [" + newUniqueIdentifierForTransaction + "] can't be null");
		}

		try
		{

			if (isNotInitialized())
			{
				return false;
			}

			return TransactionMonitoringService.getTransactionIdManager().setCurrentTransactionId(newUniqueIdentifierForTransaction);
		}
		catch (Exception t)
		{
			logger.Error(t, "In setUniqueIdentifierForTransaction error in setting new transaction id");
			return false;
		}
	}

	public virtual bool addCurrentThreadToTransaction(string uniqueIdentifierForTransaction, string activityName, ADMap activityProperties)
	{
		// An empty identifier is logged at info level, not debug, and returns false.
		if (StringOperations.isEmpty(uniqueIdentifierForTransaction))
		{
			logger.Info("In addCurrentThreadToTransaction uniqueIdentifierForTransaction is null");
			return false;
		}
		try
		{

			if (isNotInitialized())
			{
				return false;
			}

			return delegateInternal.addCurrentThreadToTransaction(uniqueIdentifierForTransaction, activityName, activityProperties);

		}
		catch (Exception t)
		{
				logger.Error(t, $"Error in addCurrentThreadToTransaction with transactionName uniqueIdentifierForTransaction [{uniqueIdentifierForTransaction}]");
			return false;
		}
	}

	/// <summary>
	/// Same flow as the string overload, keyed by an identification context instead of an
	/// identifier string.
	/// </summary>
	public virtual bool addCurrentThreadToTransaction(TransactionIdentificationContext transactionIdentificationContext, string activityName, ADMap props)
	{
		if (transactionIdentificationContext == null)
		{
			logger.Info("In addCurrentThreadToTransaction transactionIdentificationCtx is null");
			return false;
		}
		try
		{

			if (isNotInitialized())
			{
				return false;
			}

			return delegateInternal.addCurrentThreadToTransaction(transactionIdentificationContext, activityName, props);

		}
		catch (Exception t)
		{
				logger.Error(t, $"Error in addCurrentThreadToTransaction with transactionName {activityName}transactionIdentificationContext [{transactionIdentificationContext}]");
			return false;
		}
	}

	public virtual bool removeCurrentThreadFromTransaction(System.Exception thrownException)
	{
		// Forwards with a null context string, so only the exception is passed on.
		return removeCurrentThreadFromTransaction(null, thrownException);
	}

	public virtual bool removeCurrentThreadFromTransaction(string context, System.Exception throwable)
	{
		try
		{
			if (isNotInitialized())
			{
				return false;
			}

			return delegateInternal.removeCurrentThreadFromTransaction(context, throwable);

		}
		catch (Exception t)
		{
			logger.Error(t, "Error in removeCurrentThreadFromTransaction ");
			return false;
		}
	}

	public virtual bool setActivityNameForCurrentThread(string activityName)
	{
		try
		{

			if (isNotInitialized())
			{
				return false;
			}

			return delegateInternal.setActivityNameForCurrentThread(activityName);

		}
		catch (Exception t)
		{
				logger.Error(t, $"Error in setActivityNameForCurrentThread with activityName [{activityName}]");
			return false;
		}
	}

	public virtual bool addPropertyForCurrentThread(string name, string value)
	{
		try
		{

			if (isNotInitialized())
			{
				return false;
			}

			return delegateInternal.addPropertyForCurrentThread(name, value);

		}
		catch (Exception t)
		{
			logger.Error(t, "Error in addPropertyForCurrentThread ");
			return false;
		}
	}

	public virtual bool addPropertiesForCurrentThread(ADMap properties)
	{
		try
		{

			if (isNotInitialized())
			{
				return false;
			}

			return delegateInternal.addPropertiesForCurrentThread(properties);

		}
		catch (Exception t)
		{
			logger.Error(t, "Error in addPropertiesForCurrentThread ");
			return false;
		}
	}

	public virtual string extractTransactionHeaderFromJMSMessage(object jmsMessage)
	{
		// Returns null for every message; no header is read here.
		return null;
	}

	public virtual string continueTransactionAndAddCurrentThread(string alviRelTransactionHeader, string uniqueIdentifierForTransaction)
	{
		if (StringOperations.isEmpty(alviRelTransactionHeader))
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug("beginContinuingTransactionAndAddCurrentThread :: alviRelTransactionHeader is empty");
			}
			return null;
		}

		try
		{

			if (isNotInitialized())
			{
				return null;
			}
			// The header itself is wrapped as the identifier, with the flag true, and
			// continueTransaction gets the flag false.
			TransactionIdentifier txId = new TransactionIdentifier(alviRelTransactionHeader, true);
			return delegateInternal.continueTransaction(alviRelTransactionHeader, false, txId);
		}
		catch (Exception t)
		{
				logger.Error(t, $"Error in beginContinuingTransactionAndAddCurrentThread with alviRelTransactionHeader [{alviRelTransactionHeader}], uniqueIdentifierForTransaction [{uniqueIdentifierForTransaction}]");
			return null;
		}
	}

	public virtual string beginContinuingTransaction(string alviRelTransactionHeader, string uniqueIdentifierForTransaction)
	{

		if (StringOperations.isEmpty(alviRelTransactionHeader))
		{
			logger.Info("beginContinuingTransaction :: alviRelTransactionHeader is empty");
			return null;
		}

		try
		{

			if (isNotInitialized())
			{
				return null;
			}

			// The caller's identifier is overwritten by the GUID parsed from the header. A header
			// without one gives null and ends the call, and the error log below shows the parsed
			// value, not the one passed in.
			uniqueIdentifierForTransaction = StringOperations.getGUIDFromCorrelationHeader(alviRelTransactionHeader);

			if (uniqueIdentifierForTransaction == null)
			{
					logger.Info($"beginContinuingTransaction :: invalid alviRelTransactionHeader, request header is empty {alviRelTransactionHeader}");
				return null;
			}

			// Passes true here, where beginContinuingTransactionAndAddCurrentThread passes false.
			return delegateInternal.beginContinuingTransaction(alviRelTransactionHeader, uniqueIdentifierForTransaction, true);
		}
		catch (Exception t)
		{
			logger.Error(t, $"Error in beginContinuingTransaction with alviRelTransactionHeader [{alviRelTransactionHeader}], uniqueIdentifierForTransaction [{uniqueIdentifierForTransaction}]");
			return null;
		}
	}

	public virtual bool endContinuingTransaction(string alviRelTransactionHeader)
	{
		if (StringOperations.isEmpty(alviRelTransactionHeader))
		{
			logger.Info("In endContinuingTransaction uniqueIdentifierForTransaction is null");
			return false;
		}
		try
		{

			if (isNotInitialized())
			{
				return false;
			}

			// Ends by header with the flag true; the thread-based variant ends by the current
			// identification context with false.
			return delegateInternal.endContinuingTransaction(alviRelTransactionHeader, true);

		}
		catch (Exception t)
		{
			logger.Error(t, $"Error in endContinuingTransaction with uniqueIdentifierForTransaction [{alviRelTransactionHeader}]");
			return false;
		}
	}

	public virtual string beginOriginatingTransaction(string transactionName, string uniqueIdentifierForTransaction)
	{
		// Only null is rejected, and before the try, so the exception reaches the caller; an empty
		// name goes through.
		if (transactionName == null)
		{
			throw new System.ArgumentException("transactionName can't be null");
		}

		try
		{

			if (isNotInitialized())
			{
				return null;
			}
			// An empty or null identifier is replaced by a random UUID, so the internal delegate
			// always receives an id; the caller learns it from the returned string.
			if (StringOperations.isEmpty(uniqueIdentifierForTransaction))
			{
				uniqueIdentifierForTransaction = UUIDUtils.getRandomUUID();
			}

			// Passes true here; both AndAddCurrentThread variants pass false.
			return delegateInternal.beginOriginatingTransaction(transactionName, uniqueIdentifierForTransaction, true);
		}
		catch (Exception t)
		{
				logger.Error(t, $"Error in beginOriginatingTransaction with transactionName [{transactionName}], uniqueIdentifierForTransaction [{uniqueIdentifierForTransaction}]");
			return null;
		}
	}

	public virtual bool endOriginatingTransaction(string uniqueIdentifierForTransaction)
	{
		if (StringOperations.isEmpty(uniqueIdentifierForTransaction))
		{
			logger.Info("In endOriginatingTransaction uniqueIdentifierForTransaction is null");
			return false;
		}
		try
		{

			if (isNotInitialized())
			{
				return false;
			}

			return delegateInternal.endOriginatingTransaction(uniqueIdentifierForTransaction, true);

		}
		catch (Exception t)
		{
			logger.Error(t, $"Error in endOriginatingTransaction with uniqueIdentifierForTransaction [{uniqueIdentifierForTransaction}]");
			return false;
		}
	}

	public virtual string beginOriginatingTransactionAndAddCurrentThread(string transactionName, string uniqueIdentifierForTransaction)
	{
		if (transactionName == null)
		{
			throw new System.ArgumentException("transactionName can't be null");
		}

		try
		{

			if (isNotInitialized())
			{
				return null;
			}
			if (StringOperations.isEmpty(uniqueIdentifierForTransaction))
			{
				uniqueIdentifierForTransaction = UUIDUtils.getRandomUUID();
			}

			return delegateInternal.beginOriginatingTransaction(transactionName, uniqueIdentifierForTransaction, false);
		}
		catch (Exception t)
		{
				logger.Error(t, $"Error in beginOriginatingTransactionAndAddCurrentThread with transactionName [{transactionName}], uniqueIdentifierForTransaction [{uniqueIdentifierForTransaction}]");
			return null;
		}
	}

	public virtual void markCurrentTransactionAsError(string errorDetails)
	{
		// Goes straight through, with no initialization check or catch, so failures in the
		// internal delegate reach the caller.
		delegateInternal.markTransactionAsError(errorDetails);
	}

	public virtual string beginOriginatingTransactionAndAddCurrentThread(string transactionName, string uniqueIdentifierForTransaction, string entryPointType)
	{
		if (transactionName == null)
		{
			throw new System.ArgumentException("transactionName can't be null");
		}

		try
		{

			if (isNotInitialized())
			{
				return null;
			}
			if (StringOperations.isEmpty(uniqueIdentifierForTransaction))
			{
				uniqueIdentifierForTransaction = UUIDUtils.getRandomUUID();
			}

			// entryPointType goes through as a fourth argument;
			// beginOrContinueTransactionAndAddCurrentThread takes this overload when the header
			// cannot be continued.
			return delegateInternal.beginOriginatingTransaction(transactionName, uniqueIdentifierForTransaction, false, entryPointType);
		}
		catch (Exception t)
		{
				logger.Error(t, $"Error in beginOriginatingTransactionAndAddCurrentThread with transactionName [{transactionName}], uniqueIdentifierForTransaction [{uniqueIdentifierForTransaction}]");
			return null;
		}
	}

	public virtual bool endOriginatingTransactionAndRemoveCurrentThread()
	{
		try
		{

			if (isNotInitialized())
			{
				return false;
			}

			// The id comes from the calling thread, so this ends only a transaction bound to the
			// thread that calls it.
			string uniqueIdentifierForTransaction = getUniqueIdentifierForTransaction();
			if (uniqueIdentifierForTransaction == null)
			{
				logger.Info("In endOriginatingTransactionAndRemoveCurrentThread(), no transaction id associated with current thread");
				return false;
			}

			return delegateInternal.endOriginatingTransaction(uniqueIdentifierForTransaction, false);

		}
		catch (Exception t)
		{
			logger.Error(t, "Error in endOriginatingTransactionAndRemoveCurrentThread");
			return false;
		}
	}

	public virtual bool endOriginatingTransactionAndRemoveCurrentThread(string context, System.Exception throwable)
	{
		try
		{

			if (isNotInitialized())
			{
				return false;
			}

			string uniqueIdentifierForTransaction = getUniqueIdentifierForTransaction();
			if (uniqueIdentifierForTransaction == null)
			{
				logger.Info("In endOriginatingTransactionAndRemoveCurrentThread(), no transaction id associated with current thread");
				return false;
			}

			// Same as the overload above, but context and throwable are forwarded for the internal
			// delegate to use when ending.
			return delegateInternal.endOriginatingTransaction(uniqueIdentifierForTransaction, false, context, throwable);

		}
		catch (Exception t)
		{
			logger.Error(t, "Error in endOriginatingTransactionAndRemoveCurrentThread");
			return false;
		}
	}

        /// <summary>
        /// Ends and reports the async segment of a tracked context that the job helper's map
        /// discarded, meaning the job's task never ran to pick it up.
        /// </summary>
        internal class NewTransactionDelegateStaleEntryListener : com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.StaleEntryListener<TransactionIdentificationContext>
	{
			private readonly dagger.Lazy<TransactionMonitoringService> tms;

			public NewTransactionDelegateStaleEntryListener(dagger.Lazy<TransactionMonitoringService> tms)
			{
				this.tms = tms;
			}

			public virtual void removedValue(TransactionIdentificationContext valueRemoved)
			{
				// A null value is ignored.
				if (valueRemoved != null)
				{
					TransactionIdentificationContext tic = valueRemoved;
					if (logger.IsDebugEnabled)
					{
							logger.Debug($"Cleaning up async task which never ran: {valueRemoved}");
					}
					// tms.get() resolves the lazy service on the first removal; the monitor
					// instance supplies both the async reporter and the thread-local manager.
					TransactionMonitor tm = tms.get().getTransactionMonitorInstance();
					AsyncMetricReporter asyncMetricReporter = tm.getAsyncMetricReporter();
					// The result of endAsyncSegment seeds wasCanceled; the caller-chain check
					// below can only change it from true to false.
					bool wasCanceled = asyncMetricReporter.endAsyncSegment(tic);
					// Takes, or creates, the context of the thread running this callback, and
					// compares its caller chain with the stale one.
					ICurrentTransactionContext ctc = tm.getThreadLocalManager().heavyDutyExtractOrCreateBTContext().getCurrentTransaction();
					// For example, endAsyncSegment returns true but the check finds an UNRESOLVED
					// link that was never stitched, so the segment is reported with wasCanceled
					// false.
					wasCanceled = wasCanceled && (!hasInvalidCallerChainForServiceProxy(tic, ctc));
					asyncMetricReporter.reportAsyncSegmentMetrics(tic, wasCanceled);
				}
			}

		private bool hasInvalidCallerChainForServiceProxy(TransactionIdentificationContext staleTic, ICurrentTransactionContext ctc)
		{
			// Needs a stale context and a current caller list of at least 2 links, because the
			// checks below read links 0 and 1 of the current chain; anything less means "not
			// invalid".
			if (staleTic == null || ctc == null || ctc.getCallerComponentList() == null || ctc.getCallerComponentList().Count < UNRESOLVED_UPSTREAM_CALLER_CHAIN_MIN_LEN)
			{
				return false;
			}

			IList<ComponentLink> bciCallerChain = staleTic.getCallerChain();
			// An empty stale chain gives nothing to compare, so the result is false.
			if (bciCallerChain == null || bciCallerChain.Count == 0)
			{
				return false;
			}

			IList<ComponentLink> currentCallerChain = ctc.getCallerComponentList();

			// If BCI-based async instrumentation (currentCallerChain) has captured UNRESOLVED data that has not been stitched with Agent's async instrumentation
			// (bciCallerChain), we need to check if we should force cancel currentCallerChain
			if (bciCallerChain.Count < UNRESOLVED_UPSTREAM_CALLER_CHAIN_MIN_LEN)
			{
				// Example: current chain [A→UNRESOLVED-1, UNRESOLVED-1→B] and payload chain
				// [X→UNRESOLVED-2]. The current pair shares a marked id, and the payload's target
				// holds the marker, so the result is true.
				string unresolvedToIdFromBCI = currentCallerChain[0].getToComponentID();
				string unresolvedToIdFromBCIIntermediate = currentCallerChain[1].getFromComponentID();
				string fromIdFromPayload = bciCallerChain[0].getToComponentID();
				// If BCI id from either currentCallerChain is UNRESOLVED and matches with fromIdFromPayload, this means Agent's async stitching has failed
				// because an unforeseen framework or custom code flow. In this case, cancel the currentCallerChain
				if (fromIdFromPayload != null && fromIdFromPayload.Contains(UNRESOLVED) && unresolvedToIdFromBCI != null && unresolvedToIdFromBCI.Contains(UNRESOLVED) && unresolvedToIdFromBCI.Equals(unresolvedToIdFromBCIIntermediate))
				{
					return true;
				}
			}

			// The loop bound keeps index+1 in range for both chains, and with a one-link payload
			// chain it runs zero times. A position is flagged when adjacent current links share an
			// UNRESOLVED id, while the payload's UNRESOLVED id at that position differs from the
			// next payload link's source.
			for (int index = 0; index < (bciCallerChain.Count - 1) && index < (currentCallerChain.Count - 1); index++)
			{
				string unresolvedToId = currentCallerChain[index].getToComponentID();
				string unresolvedFromId = currentCallerChain[index + 1].getFromComponentID();
				if (unresolvedToId != null && unresolvedToId.Contains(UNRESOLVED) && unresolvedToId.Equals(unresolvedFromId))
				{
					string fromIdFromPayload = bciCallerChain[index].getToComponentID();
					string toIdFromPayload = bciCallerChain[index + 1].getFromComponentID();

					if (fromIdFromPayload != null && fromIdFromPayload.Contains(UNRESOLVED) && !fromIdFromPayload.Equals(toIdFromPayload))
					{
						return true;
					}
				}
			}

			// No mismatch found, so the segment keeps the cancel state that endAsyncSegment
			// reported.
			return false;
		}
	}
	}

}
