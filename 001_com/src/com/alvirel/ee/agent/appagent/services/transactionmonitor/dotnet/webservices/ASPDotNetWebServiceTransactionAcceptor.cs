/*
 * Transaction acceptor for ASP.NET web service requests that reports its entry-point and business
 * transaction types. It decides whether a request continues an upstream transaction by reading the
 * correlation header carried in the SOAP payload.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.webservices
{
    public class ASPDotNetWebServiceTransactionAcceptor : WebServiceTransactionAcceptor
    {
        /// <summary>
        /// Static, so once one failure has been logged, later failures on any instance are not
        /// logged.
        /// </summary>
        private static bool _logged = false;
        private static readonly AlviRel.Log.LazyLogger Log = new
            AlviRel.Log.LazyLogger(
                "com.alvirel.tm.ASPDotNetWebServiceTransactionAcceptor");

        public ASPDotNetWebServiceTransactionAcceptor(ITransactionMonitor monitor) : base(monitor)
        {
        }

        protected internal override string getTransactionEntryPointType()
        {
            return TransactionEntryPointTypeString.ASP_DOTNET_WEB_SERVICE;
        }

        protected internal override BusinessTransactionType? getBusinessTransactionType()
        {
            return com.alvirel.ee.controller.api.dto.transactionmonitor.BusinessTransactionType.ASP_DOTNET_WEB_SERVICE;
        }

        protected internal override bool checkForContinuingTransaction(IMatchPointPayload payload, IBTContext btContext)
        {
            // A payload that is not a SOAPPayload becomes null here, so getHeader throws and the
            // catch below leads to false.
            SOAPPayload soapPayload = payload as SOAPPayload;
            try
            {
                string header = soapPayload.getHeader();
                // A present header is parsed by CorrelationHeaders.create and
                // processContinuingTransaction gives the answer; a null header means no upstream
                // correlation and the method returns false.
                if (header != null)
                {
                    return processContinuingTransaction(CorrelationHeaders.create(header), null);
                }
            }
            catch (Exception e)
            {
                if (!_logged)
                {
                    _logged = true;
                    Log.Warn($"Exception in checking for continuing transaction, exception : {e}");
                }
            }

            return false;
        }
    }
}
