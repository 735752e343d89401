/*
 * Holds everything ConstructCorrelationAndReleaseThread takes off a thread when a transaction is
 * parked. That is the transaction and request contexts, service endpoints, analytics collector,
 * the begin interceptor and its state, the end-user data context and the cross-app breadcrumb,
 * plus a claim flag.
 */
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Common.Utilities.Injection;
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.collections;

namespace AlviRel.Agent.Interceptors.AsyncUtils;

internal class BtValue
{
    public object? interceptorState;
    public ICurrentTransactionContext ctc;
    public ICurrentRequestContext? crc;
    public ArrayStack? serviceEndpoints;
    public IAnalyticsCollector? analyticsCollector;

    public ITaskEndInterceptor beginInterceptor;
    public IEndUserDataContext beginTxEumContext;
    public CrossAppBreadCrumb crossAppBreadCrumb;

    /// <summary>
    /// Claim flag, declared volatile so a write on one thread is visible to reads on others.
    /// </summary>
    public volatile int isBeginInterceptorClaimed;
}
