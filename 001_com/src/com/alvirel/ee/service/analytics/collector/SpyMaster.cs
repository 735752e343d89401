/*
 * Routes the collector callbacks of one monitored transaction to the spy components and turns
 * their accumulated data into one output record. notifyTransactionStart opens a record through
 * HeaderFooterSpy and stores the transaction context, which is the gate every add and process call
 * checks; calls made before a start, or after clear, are ignored. User data, SQL parameters and
 * exit calls accumulate in their spies, while servlet data is written straight into the workspace
 * StringBuilder. notifyTransactionEnd, under a lock, has each spy write its part into that builder
 * and commits the record. It always ends with clear, which resets every spy and drops the context
 * and the EUM GUID.
 */
using System.Collections.Generic;
using System.Text;

using AlviRel.Log;

using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

using com.alvirel.ee.service.analytics.workspace;

using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

using System;

using AlviRel.Utils.Collections;
using com.alvirel.ee.service.analytics.collector;


namespace com.alvirel.ee.service.analytics.collector
{
	/// <summary>
    /// Coordinates the capture of all monitored data. This class implements the <seealso cref="IAnalyticsCollector"/>
    /// interface which exposes all entry points for the capture of data. When a transaction is monitored its transaction
    /// data and detected errors or exceptions are sent to the controller to be accounted for in business transaction
    /// snapshots and transaction analytics. In addition this class contains a number of sub components used to capture
    /// and persist important monitoring data during the runtime of the currently monitored transaction. Each subcomponent
    /// corresponds to a subset of monitored data:
    /// <li /> <seealso cref="TransactionSpy"/>
    /// <li /> <seealso cref="ServletSpy"/>
    /// <li /> <seealso cref="UserDataSpy"/>
    /// <li /> <seealso cref="SQLDataSpy"/>
    /// <li /> <seealso cref="ExitCallSpy"/>
    /// Each component accumulates and stores monitored data until
    /// a monitored transaction is ready to be completed and sent to the controller. 
	/// <p>
	/// This class also houses a number of data structures used by the various capture components to digest, organize, and
    /// serialize monitored data such as <seealso cref="AbstractSpy"/>, <seealso cref="DynamicFieldSpy"/>, and <seealso cref="KeyValueSpy"/>.
    /// </summary>
	public class SpyMaster : IAnalyticsCollector
	{
        /// <summary>
        /// Sentinel shared with SQLDataSpy; it is compared by reference to mark a null parameter
        /// value, so nulls can be told apart in the accumulated map.
        /// </summary>
        internal static readonly object NULL_VALUE_MARKER = new object();

        internal readonly ILogger logger;
        internal readonly com.alvirel.ee.service.analytics.workspace.Workspace workspace;
        internal readonly HeaderFooterSpy headerFooterSpy;
        internal readonly TransactionSpy transactionSpy;
        internal readonly ServletSpy servletSpy;
        internal readonly UserDataSpy userDataSpy;
        internal readonly SQLDataSpy sqlDataSpy;
        internal readonly ExitCallSpy exitCallSpy;

        /// <summary>
        /// Scheduled sink writer tasks; capture of a transaction only starts while at least one of
        /// them is still running.
        /// </summary>
        internal readonly IList<IAgentScheduledFuture> sinkWriterTasks;
        internal readonly ExitCallStats exitCallStats;

        private ICurrentTransactionContext transactionContext;

        /// <summary>
        /// Cached result of the sink writer scan, refreshed only when sinkWriterStatusChkCount has
        /// wrapped back to 0.
        /// </summary>
        private bool cachedSinkWriterRunningStatus;
        private int sinkWriterStatusChkCount;
        private string clientRequestGUID;

		/// <summary>
		/// Builds default SQL, exit call and stats components; the parameter order differs from the
		/// full constructor, with userDataSpy before servletSpy.
		/// </summary>
		public SpyMaster(object tag, ILogger logger, com.alvirel.ee.service.analytics.workspace.Workspace workspace, 
            HeaderFooterSpy headerFooterSpy, TransactionSpy transactionSpy, UserDataSpy userDataSpy,ServletSpy servletSpy, 
            IList<IAgentScheduledFuture> sinkWriterTasks
		) : this(tag, logger, workspace, headerFooterSpy, transactionSpy, servletSpy, userDataSpy, 
                new SQLDataSpy(new IdentityHashMap<string, object>(64), NULL_VALUE_MARKER),
                new ExitCallSpy(logger), sinkWriterTasks, new ExitCallStats())
		{
		}

		public SpyMaster( object tag, ILogger logger, com.alvirel.ee.service.analytics.workspace.Workspace workspace, 
            HeaderFooterSpy headerFooterSpy, TransactionSpy transactionSpy, ServletSpy servletSpy, UserDataSpy userDataSpy, 
            SQLDataSpy sqlDataSpy, ExitCallSpy exitCallSpy,
            IList<IAgentScheduledFuture> sinkWriterTasks, ExitCallStats exitCallStats
        ) : base(tag)
        {
            this.logger = logger;
            this.workspace = workspace;
            this.headerFooterSpy = headerFooterSpy;
            this.transactionSpy = transactionSpy;
            this.servletSpy = servletSpy;
            this.userDataSpy = userDataSpy;
            this.sqlDataSpy = sqlDataSpy;
            this.exitCallSpy = exitCallSpy;
            this.sinkWriterTasks = sinkWriterTasks;
            this.exitCallStats = exitCallStats;
		}

		/// <summary>
		/// Also advances the status counter, so isEnabled calls count toward the 16-call refresh
		/// cycle.
		/// </summary>
		public override bool isEnabled()
		{
            return workspace != null && shouldStartCurrentTxn();
        }

        /// <summary>
        /// Scans the sink writer tasks only once every 16 calls: the counter is masked with 0xF so
        /// it cycles 0 to 15, and the scan runs when it is 0. For example, the first call scans and
        /// sets the counter to 1, calls 2 to 16 reuse the cached answer, and call 17 sees 0 again
        /// and rescans. True means at least one task is non-null and not done.
        /// </summary>
        private bool shouldStartCurrentTxn()
        {
            if (this.sinkWriterStatusChkCount == 0)
            {
                bool hasRunningSinkWriter = false;
                for (int i = 0, iMax = this.sinkWriterTasks.Count; i < iMax; i++)
                {
                    IAgentScheduledFuture running = this.sinkWriterTasks[i];
                    if (running != null && !running.isDone())
                    {
                        hasRunningSinkWriter = true;
                        break;
                    }
                }


                cachedSinkWriterRunningStatus = hasRunningSinkWriter;
            }

            sinkWriterStatusChkCount = (sinkWriterStatusChkCount + 1) & 0xF;

            return cachedSinkWriterRunningStatus;
        }

        private bool notContinueCurrentTxn()
        {
            return transactionContext == null;
        }

		public override void notifyTransactionStart(ICurrentTransactionContext txnCtx)
		{
            // A context whose segment is already marked sent is skipped, so capture starts at most
            // once per context; setSegmentSent is only called below when capture actually starts.
            if (txnCtx.isSegmentSent()) {
                return;
            }
            
            try
            {
                // With no running sink writer, the context is not stored, so later add and process
                // calls for this transaction are ignored.
                if (shouldStartCurrentTxn()) {
                    this.headerFooterSpy.start(this.workspace, txnCtx);
                    this.transactionContext = txnCtx;
                    txnCtx.setSegmentSent();
                }

            }
            catch (Exception e)
            {
                logger.Error(e, "Exception occurred while starting transaction data capture");
                // Resets the spies and leaves the context null, so the rest of the transaction is
                // not captured.
                this.clear();
            }
		}

		public override void addUserData(string key, object value)
		{
            if (notContinueCurrentTxn())
            {
                return;
            }
            
            try
            {
                this.userDataSpy.accumulate(key, value);
            }
            catch (Exception e)
            {
                logger.Error(e, "Exception occurred while accumulating user data");
            }
		}


        /// <summary>
        /// The debug log runs before the gate check, so parameters are logged even for transactions
        /// that are not being captured.
        /// </summary>
        public override void addSQLParameterInfo(string name, string value, SQLParameterType? type) {
            if (logger.IsDebugEnabled) {
                logger.Debug($"Capturing parameter of SQL call: name={name}, value={value}, type={type}");
            }
            if (notContinueCurrentTxn())
            {
                return;
            }
            
            try {
                this.sqlDataSpy.accumulateSingleParameter(name, value, type);
            }
            catch (Exception e) {
                logger.Error(e, "Exception occurred while accumulating SQL data");
            }
        }

        /// <summary>
        /// Not gated on the transaction context; the GUID is kept until clear and handed to
        /// TransactionSpy at the end.
        /// </summary>
        public override void addEumContext(IEndUserDataContext eumContext)
        {
            if (eumContext != null)
            {
                logger.Debug($"Storing clientRequestGUID from EUM context: {eumContext.getClientRequestGUID()}");
                this.clientRequestGUID = eumContext.getClientRequestGUID();
            }
            else
            {
                logger.Debug("No EUM context was found");
            }
        }

        public override void addExitCall(IExitCall exitCall)
        {
            if (notContinueCurrentTxn())
            {
                return;
            }
            
            try
            {
                this.exitCallSpy.accumulate(exitCall);
            }
            catch (Exception e)
            {
                logger.Error(e, "Exception occurred while accumulating exit call data");
            }
        }

        public override void processServletRequest(List<HTTPRequestDataGathererConfig> gathererConfigs, ServletRequest request)
		{
            if (notContinueCurrentTxn())
            {
                return;
            }
            
            try
            {
                // Written directly into the workspace builder when the request is processed rather
                // than accumulated. A failure clears the whole capture, so the transaction's later
                // calls are ignored.
                this.servletSpy.spy(this.workspace.getStringBuilder(), request, gathererConfigs);
            }
            catch (Exception e)
            {
                logger.Error(e, "Exception occurred while capturing servlet data");
                this.clear();
            }
		}

		public override void notifyTransactionEnd(bool isTransactionRT, int timeTaken, bool isError, ICollection<IErrorObject> errors)
		{
			// A cheap unlocked check comes first; the lock then serialises the end step, and the
			// check is repeated inside it.
			if (notContinueCurrentTxn()) {
                //This situation should not occur but call clear in case transaction was not initiated correctly
                this.clear();
                return;
            } 

            lock (this) {
                if (this.notContinueCurrentTxn()) {
                    // In case it got set to null in between unsynchronized previous zone and this call while we waited for a lock
                    this.clear();
                    return;
                }

                unSafeEndTransaction(isTransactionRT, timeTaken, isError, errors);
            }
		}

        /// <summary>
        /// Must be called while holding the lock on this. Each spy writes inside its own try so one
        /// failing spy does not stop the others. Exit call stats are collected before
        /// TransactionSpy.spy because they are passed to it, and the record is committed only if
        /// the transaction spy succeeds; the finally clear resets everything in every case.
        /// </summary>
        private void unSafeEndTransaction(bool isTransactionRT, int timeTaken, bool isError, ICollection<IErrorObject> errors) {
            StringBuilder @out = this.workspace.getStringBuilder();

            this.transactionContext.getTransaction();
            try
            {
                try
                {
                    this.userDataSpy.spy(@out);
                }
                catch (Exception e)
                {
                    logger.Error(e, "Exception occurred while capturing user data");
                }

                try
                {
                    this.sqlDataSpy.spy(@out);
                }
                catch (Exception e)
                {
                    logger.Error(e, "Exception occurred while capturing sql data");
                }

                try
                {
                    this.exitCallSpy.collectStats(this.exitCallStats);
                    this.exitCallSpy.spy(@out);
                }
                catch (Exception e)
                {
                    logger.Error(e, "Exception occurred while capturing exit call data");
                }

                try
                {
                    this.transactionSpy.spy(@out, this.transactionContext, isTransactionRT, timeTaken,
                            this.exitCallStats, isError, errors, this.clientRequestGUID);

                    this.headerFooterSpy.commit(this.transactionContext, this.workspace);
                }
                catch (Exception e)
                {
                    logger.Error(e, "Exception occurred while capturing transaction data");
                }
            }
            finally {
                clear();
            }
        }

        /// <summary>
        /// Each reset is wrapped separately and logged at Info, so one failing component does not
        /// stop the rest. Nulling the context at the end closes the gate for any later add or
        /// process calls.
        /// </summary>
        public override void clear()
        {
            try
            {
                this.userDataSpy.clear();
            }
            catch (Exception e)
            {
                logger.Info(e, "Exception occurred while clearing accumulated data");
            }

            try
            {
                this.sqlDataSpy.clear();
            }
            catch (Exception e)
            {
                logger.Info(e, "Exception occurred while clearing accumulated sql call data");
            }

            try
            {
                this.exitCallSpy.clear();
            }
            catch (Exception e)
            {
                logger.Info(e, "Exception occurred while clearing accumulated exit call data");
            }
            try
            {
                this.exitCallStats.reset();
            }
            catch (Exception e)
            {
                logger.Info(e, "Exception occurred while resetting accumulated exit call statistics");
            }

            try
            {
                this.headerFooterSpy.abort(this.workspace);
            }
            catch (Exception e)
            {
                logger.Info(e, "Exception occurred while clearing accumulated data");
            }

            this.transactionContext = null;
            this.clientRequestGUID = null;
        }
	}
}
