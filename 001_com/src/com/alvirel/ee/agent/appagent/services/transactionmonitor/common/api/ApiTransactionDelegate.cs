/*
 * Implements IBTDataLifecycleListener with empty members: every method ignores its arguments and
 * keeps no state.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.custom.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
    public class ApiTransactionDelegate : IBTDataLifecycleListener
    {
        public ApiTransactionDelegate()
        {
        }

        [JavaNotImplemented]
        public CustomExternalCallMarker getCurrentExternalCallMarker()
        {
            return null;
        }

        [JavaNotImplemented]
        public void onTransactionMonitorHotDisable()
        {
        }

        [JavaNotImplemented]
        public void onTransactionMonitorHotEnable()
        {
        }

        [JavaNotImplemented]
        public bool killContinuingTransaction(ITransactionIdentifier transactionIdentifier, bool multithread, IBTContext btContext)
        {
            return false;
        }

        [JavaNotImplemented]
        public bool killOriginatingTransaction(ITransactionIdentifier transactionIdentifier, bool multiThread, string context, Exception throwable, IBTContext btContext)
        {
            return false;
        }

        [JavaNotImplemented]
        public void removeThreadFromTransaction(ICurrentTransactionContext currentThreadContext)
        {
        }
    }
}
