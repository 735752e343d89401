/*
 * Decides whether an incoming .NET Remoting call continues a transaction started elsewhere. It
 * reuses the POJO acceptor and changes only the entry point type, the business transaction type,
 * and how correlation is found. Correlation comes from finding the remoting IMessage among the
 * intercepted method's arguments and reading a header from its properties.
 */
using System;
using System.Runtime.Remoting.Messaging;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.remoting
{
    public class DotNetRemotingTransactionAcceptor : POJOTransactionAcceptor
    {
        public DotNetRemotingTransactionAcceptor(ITransactionMonitor monitor) : base(monitor)    {     }


        protected internal override String getTransactionEntryPointType()
        {
            return TransactionEntryPointTypeString.DOTNET_REMOTING;
        }

        protected internal override BusinessTransactionType? getBusinessTransactionType()
        {
            return BusinessTransactionType.DOTNET_REMOTING;
        }

        protected internal override bool checkForContinuingTransaction(IMatchPointPayload payload, IBTContext btContext)
        {
            // The payload is cast to BasicMatchPointPayload to reach the intercepted method's
            // argument values.
            Object[] paramValues = ((BasicMatchPointPayload)payload).getMethodEnv()
                .getParamValues();

            // Get all the params passed to the method
            if (paramValues.Length < 1)
            {
                return false;
            }

            IMessage message = null;
            // Where the message sits depends on how many arguments the intercepted method has:
            // with one or three it is the first, with seven it is the second. Any other count is
            // not a recognised shape and yields false.
            if (paramValues.Length == 3 || paramValues.Length == 1)
            {
                message = paramValues[0] as IMessage;
            }
            else if (paramValues.Length == 7)
            {
                message = paramValues[1] as IMessage;
            }
            else
            {
                return false;
            }

            // Only method call messages are examined; a null from either cast above also ends here
            // with false.
            IMethodCallMessage methodCall = message as IMethodCallMessage;
            if (methodCall == null)
            {
                return false;
            }
            // The correlation value is read from the "ralbevelheader" message property; without
            // it the call starts a new transaction.
            var property = methodCall.Properties["ralbevelheader"];
            if (property != null)
            {
                // The header string becomes correlation headers and the base class decides whether
                // to join that transaction; its result is returned unchanged.
                return processContinuingTransaction(CorrelationHeaders.create(property as string), null);
            }
            return false;
        }
    }
}
