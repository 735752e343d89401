/*
 * Accepts WCF transactions by specializing the web service acceptor. It reports the WCF entry
 * point and business transaction types and gives the base class a WCFRuleMatcher for custom names.
 * It treats a SOAP payload carrying a correlation header as a continuing transaction.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.wcf;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.wcf
{
    public class WCFTransactionAcceptor : WebServiceTransactionAcceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFTransactionAcceptor");

        private readonly IMatchPointRuleMatcher ruleMatcher;
        /// <summary>
        /// Static, so only the first exception across all acceptor instances in the process is
        /// logged.
        /// </summary>
        private static bool _logged = false;


        public WCFTransactionAcceptor(ITransactionMonitor monitor)
                : base(monitor)
        {
            // One matcher per acceptor, returned on every getEntryPointRuleMatcher call.
            ruleMatcher = new WCFRuleMatcher(monitor);
        }

        protected internal override String getTransactionEntryPointType()
        {
            return TransactionEntryPointTypeString.WCF;
        }

        protected internal override BusinessTransactionType? getBusinessTransactionType()
        {
            return BusinessTransactionType.WCF;
        }

        protected internal override IMatchPointRuleMatcher getEntryPointRuleMatcher()
        {
            return this.ruleMatcher;
        }

        protected internal override bool checkForContinuingTransaction(IMatchPointPayload payload, IBTContext btContext)
        {
            SOAPPayload soapPayload = payload as SOAPPayload;

            try
            {
                // A null header means no correlation, so the call is not treated as a
                // continuation.
                String header = soapPayload.getHeader();
                if (header != null)
                {
                    // The base class decides from the parsed correlation headers whether to join
                    // the existing transaction.
                    return processContinuingTransaction(CorrelationHeaders.create(header), null);
                }
            }

            catch (System.Exception t)
            {
                // Any exception while reading or processing the header ends in false, and only the
                // first is ever logged.
                if (!_logged)
                {
                    _logged = true;
                    Log.Warn($"Exception in checking for continuing transaction, exception : {t}");
                }
            }
            return false;
        }
    }
}
