/*
 * Routes each reported error object to the error processor's queue, or drops it. The constructor
 * builds the ignore-exception config. It then puts the error processor on the agent's global
 * scheduler every 10 seconds, and a counter-reset task every 60 seconds. queueIfPossible checks
 * queue space first. It then reports a non-internal error to the current transaction, and to its
 * service endpoint when no context was passed in. After that it checks three limits in order
 * before queueing the object and giving it an id. Three volatile flags let each kind of drop log
 * only once per reset window, and ignore-exception settings are passed on to ErrorObjectFactory.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using AlviRel.Log;
using AlviRel.Utils.Collections;
using dagger;
using Enumerable = System.Linq.Enumerable;
using Object = System.Object;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public class ErrorRegistry : IBTDataLifecycleListener
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.error.ErrorRegistry");

		/// <summary>
		/// The scheduler first runs errorProcessor after 10 seconds, because the initial delay
		/// equals the period, and then every 10 seconds.
		/// </summary>
		private static readonly long errorPublishIntervalInSeconds = 10L;
		/// <summary>
		/// Every 60 seconds the processor counters are reset and the once-only log flags are set
		/// back to true, so a condition that persists is logged at most once a minute.
		/// </summary>
		private static readonly long counterResetIntervalInSeconds = 60L;

		private readonly ErrorProcessor errorProcessor;
		private readonly LoggerMessageProcessor loggerMessageProcessor;
		private readonly AgentErrorProcessor agentErrorProcessor;
		private readonly dagger.Lazy<TransactionMonitoringService> tms;
		private readonly IConfigurationChannel configChannel;

		// Queue full logging only once
		internal volatile bool queueLimitNotLogged = true;
		// Agent Error Registration Limit breached
		internal volatile bool aDDLimitNotLogged = true;

		/// <summary>
		/// Same once-per-window logging flag as the two above, here for controller communication
		/// being inactive.
		/// </summary>
		internal volatile bool communicationInactiveNotLogged = true;

		internal ErrorRegistry(IConfigManager configManager, IAgentSchedulerManager schedulerManager, ErrorProcessor errorProcessor, AgentErrorProcessor agentErrorProcessor, LoggerMessageProcessor loggerMessageProcessor, dagger.Lazy<TransactionMonitoringService> tms)
		{
			// The object is not stored in a field. Its constructor registers it as a property
			// listener and with ErrorObjectFactory.
			new ErrorRegistryConfig(configManager);
			this.errorProcessor = errorProcessor;
			this.loggerMessageProcessor = loggerMessageProcessor;
			this.tms = tms;
			configChannel = configManager.getIConfigChannel();
			IAgentScheduledThreadPoolExecutor scheduler = schedulerManager.getAgentGlobalScheduler();
			this.agentErrorProcessor = agentErrorProcessor;
			scheduler.scheduleAtFixedRate(errorProcessor, errorPublishIntervalInSeconds, errorPublishIntervalInSeconds, AgentTimeUnit.SECONDS);
			ResetCounterTask r = new ResetCounterTask(this, errorProcessor);
			scheduler.scheduleAtFixedRate(r, counterResetIntervalInSeconds, counterResetIntervalInSeconds, AgentTimeUnit.SECONDS);
			logger.Info("Error Registry initialized");
		}

		/// <summary>
		/// Scheduled every counterResetIntervalInSeconds. After it runs, the next drop of each kind
		/// is logged again.
		/// </summary>
		internal class ResetCounterTask : IAgentRunnable
		{
			private readonly ErrorRegistry outerInstance;

			internal ResetCounterTask(ErrorRegistry outerInstance, ErrorProcessor errorProcessor)
			{
				this.outerInstance = outerInstance;
				this.errorProcessor = errorProcessor;
			}

			public virtual void run()
			{
				// Resets the processor's counters first, then sets all three flags back to true.
				errorProcessor.resetCounters();
				outerInstance.queueLimitNotLogged = true;
				outerInstance.aDDLimitNotLogged = true;
				outerInstance.communicationInactiveNotLogged = true;
			}

			private readonly ErrorProcessor errorProcessor;
		}

		public virtual AgentErrorProcessor getAgentErrorProcessor()
		{
			return agentErrorProcessor;
		}

		public virtual ErrorProcessor getErrorProcessor()
		{
			return errorProcessor;
		}

		/// <summary>
		/// Hot disable is passed to all three processors, while hot enable below only notifies
		/// agentErrorProcessor.
		/// </summary>
		public virtual void onTransactionMonitorHotDisable()
		{
			errorProcessor.onTransactionMonitorHotDisable();
			loggerMessageProcessor.onTransactionMonitorHotDisable();
			agentErrorProcessor.onTransactionMonitorHotDisable();
		}

		public virtual void onTransactionMonitorHotEnable()
		{
			agentErrorProcessor.onTransactionMonitorHotEnable();
		}

		internal virtual void setIgnoreExceptions(string[] ignoreExceptions, StringMatch[] ignoreMsgPatterns)
		{
			ErrorObjectFactory.setIgnoreExceptions(ignoreExceptions, ignoreMsgPatterns);
		}

		public virtual IgnoreExceptionsConfiguration createEntityIgnoreExceptions(string[] ignoreExceptions, StringMatch[] ignoreMsgPatterns, long? entityId)
		{
			return ErrorObjectFactory.createEntityIgnoreExceptions(ignoreExceptions, ignoreMsgPatterns, entityId);
		}

		public virtual void setEntityIgnoreExceptionMapping(ADConcurrentHashMap<long?, IgnoreExceptionsConfiguration> entityIdIgnoreExceptionMap)
		{
			ErrorObjectFactory.setEntityIgnoreExceptionMapping(entityIdIgnoreExceptionMap);
		}

		protected internal virtual void setIgnoreLoggerMsgPatterns(StringMatch[] ignoreLoggerMsgPatterns)
		{
			ErrorObjectFactory.setIgnoreLoggerMsgPatterns(ignoreLoggerMsgPatterns);
		}

		public virtual void setEntityIgnoreLoggerMsgPatterns(ADConcurrentHashMap<long?, StringMatch[]> entityIgnoreLoggerMap)
		{
			ErrorObjectFactory.setEntityIgnoreLoggerMsgPatterns(entityIgnoreLoggerMap);
		}

		internal virtual bool report(IErrorObject errorObject, ICurrentTransactionContext ctc)
		{
			return queueIfPossible(errorObject, ctc);
		}

		public virtual bool queueForLogErrorProcessing(IErrorObject errorObject)
		{
			return loggerMessageProcessor.queue(errorObject);
		}

		/// <returns> true iff the error object is queued up. </returns>
		protected internal bool queueIfPossible(IErrorObject errorObject, ICurrentTransactionContext ctc)
		{
			// Returns false on every drop path. A full queue is checked before the transaction is
			// told about the error, but the three limit checks come after it. An error dropped by
			// a limit still counts on the transaction, while one dropped for a full queue does
			// not.
			if (errorProcessor.isErrorsToProcessQueueFull())
			{
				dropErrorObjectDueToQueueLimit(errorObject);
				return false;
			}

			// A null type is compared as the enum's default value.
			if (errorObject.getType().GetValueOrDefault() != ErrorType.AGENT_INTERNAL_ERROR)
			{
				if (ctc != null)
				{
					ctc.reportError(errorObject);
				}
				else
				{
					// Not within a bt.
					// Must get error object from within sep
					ICurrentTransactionContext currentTransaction = tms.get().getTransactionMonitorInstance().getCurrentTransaction();
					// Both the transaction context and the BT context come from the transaction
					// monitor instance. reportCTCAndSEPError does nothing when there is no current
					// transaction.
					IBTContext btContext = tms.get().getTransactionMonitorInstance().getBTContext();
					reportCTCAndSEPError(currentTransaction, btContext, errorObject);
				}
			}

			// Order matters. The agent limit only logs the drop. The controller limit marks an
			// error that has no known id with -3. Inactive communication only logs. All three
			// return false without queueing.
			if (isAgentErrorRegistrationLimitReached())
			{
				dropErrorObjectDueToADDLimitReached(errorObject);
				return false;
			}
			else if (isControllerErrorRegistrationLimitReached())
			{
				processControllerLimitedErrorObject(errorObject);
				return false;
			}
			else if (isControllerCommunicationInactive())
			{
				processControllerCommunicationInactive(errorObject);
				return false;
			}

			// A failed queue call is handled like the earlier full-queue case: the drop is logged
			// once and false is returned.
			bool queued = errorProcessor.queue(errorObject);
			if (!queued)
			{
				dropErrorObjectDueToQueueLimit(errorObject);
				return queued;
			}
			// -1 marks an object without an id. It gets one from the processor only after it has
			// been queued.
			if (errorObject.getId() == - 1L)
			{
				errorObject.setId(errorProcessor.getErrorId(errorObject));
			}
			return queued;
		}

		/// <summary>
		/// Acts only when there is a current transaction. The endpoint from peekServiceEndPoint, if
		/// any, gets the error first, and then the transaction gets it.
		/// </summary>
		private void reportCTCAndSEPError(ICurrentTransactionContext ctc, IBTContext btContext, IErrorObject errorObject)
		{
			if (ctc != null)
			{
				ServiceEndPointADD currentSep = btContext.peekServiceEndPoint();
				if (currentSep != null)
				{
					currentSep.reportServiceEndpointError(errorObject);
				}
				ctc.reportError(errorObject);
			}
		}

		public virtual bool isAgentErrorRegistrationLimitReached()
		{
			return errorProcessor.isAgentErrorRegistrationLimitReached();
		}

		public virtual bool isControllerErrorRegistrationLimitReached()
		{
			return errorProcessor.isControllerErrorRegistrationLimitReached();
		}

		public virtual bool isControllerCommunicationInactive()
		{
			// Inverts the channel's flag, so true means communication is inactive and the error is
			// not queued.
			return !configChannel.isControllerCommunicationActive();
		}

		/// <summary>
		/// Every drop of this kind is silent except the first one after a reset.
		/// </summary>
		private void dropErrorObjectDueToQueueLimit(IErrorObject errorObject)
		{
			if (queueLimitNotLogged)
			{
				queueLimitNotLogged = false;
				logger.Info($"ErrorRegistry queue has reached its capacity, current queue size {CollectionHelper.queueSize<IErrorObject>(errorProcessor.getErrorsToProcessQueue())}, dropping error object {errorObject}");
			}
		}

		private void processControllerCommunicationInactive(IErrorObject errorObject)
		{
			if (communicationInactiveNotLogged)
			{
				communicationInactiveNotLogged = false;
				logger.Info($"Communication with controller is inactive, current queue size {CollectionHelper.queueSize<IErrorObject>(errorProcessor.getErrorsToProcessQueue())}, dropping error object {errorObject}");
			}
		}

		/// <summary>
		/// Unlike the other drop paths, this logs nothing. An object whose processor id is negative
		/// is marked with -3, and otherwise it is left unchanged.
		/// </summary>
		private void processControllerLimitedErrorObject(IErrorObject errorObject)
		{
			if (errorProcessor.getErrorId(errorObject) < 0L)
			{
				errorObject.setId(-3L);
			}
		}

		private void dropErrorObjectDueToADDLimitReached(IErrorObject errorObject)
		{
			if (aDDLimitNotLogged)
			{
				aDDLimitNotLogged = false;
				logger.Info($"ErrorRegistry ADD registration limit has been reached, dropping error object {errorObject}");
			}
		}

		/// <summary>
		/// Returns what the processor lists, keyed by string with nullable long values.
		/// </summary>
		public virtual ADMap<string, long?> getErrorsDiscovered()
		{
			return errorProcessor.listErrors();
		}

		public virtual void queueErrorObjectForStackTraceRegistration(IErrorObject errorObject)
		{
			errorProcessor.queueErrorObjectForStackTraceRegistration(errorObject);
		}

		internal virtual long getADDIdForErrorCode(int errorCode)
		{
			return errorProcessor.getADDIdForErrorCode(errorCode);
		}

		internal virtual HttpErrorCodeKey getHttpErrorCodeKey(int errorCode)
		{
			return errorProcessor.getHttpErrorCodeKey(errorCode);
		}
	}
}
