/*
 * Async-begin exit interceptor for WCF calls. It reports the exit as a WCF backend, correlates on
 * the invoked object, which must be an IAsyncResult, and builds detail strings and the Operation
 * property from a WCFAsyncResolver. That resolver is cached per thread: it is created from the
 * first invoked object seen and cleared after base.MethodEnd. So all calls during one begin/end on
 * a thread share it. The continuation type is read from the public per-thread ContinuationType
 * field.
 */
using System;
using AlviRel.Agent.Interceptors.BackendResolvers;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Async;

internal class WCFAsyncBeginExitInterceptor : AExitPointInterceptorAsyncBegin
{
    public const string Name = "WCF Async Begin Exit";

    private static readonly Log.LazyLogger Log = new("com.alvirel.tm." + nameof(WCFAsyncBeginExitInterceptor));

    /// <summary>
    /// This field is thread-static with no initializer, so each thread starts with the enum's
    /// default value until it is assigned.
    /// </summary>
    [ThreadStatic]
    public static ContinuationType ContinuationType;

    [ThreadStatic]
    private static BackendResolvers.WCFAsyncResolver? _resolver;

    public override string getName() => Name;

    public override string getDescription() => "WCF Async Begin Exit Interceptor";

    public override int getInterceptorId() =>
        FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.WCFAsyncBeginExitInterceptor);

    /// <summary>
    /// The direct cast means an invoked object that is not an IAsyncResult throws
    /// InvalidCastException.
    /// </summary>
    protected override bool IsAsyncCallAlreadyComplete(object? invokedObject, object?[]? paramValues, object? returnValue) => ((IAsyncResult)invokedObject).IsCompleted;

    protected internal BackendResolvers.WCFAsyncResolver? GetResolver(object? invokedObject) =>
        _resolver ??= new BackendResolvers.WCFAsyncResolver(invokedObject);

    protected internal override bool isMetricsReporter() => true;

    protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall) => true;

    protected internal override IFastBackendResolver getBackendResolver(object? invokedObject, string className, string methodName,
        object?[]? paramValues, Exception? thrownException, object? returnValue, IRequestDataStore context, CurrentExitCall exitCall) =>
        GetResolver(invokedObject);

    protected internal override void ReplaceHeader(object? invokedObject, object?[]? paramValues, Exception? thrownException,
        object? returnValue, string headerName, string headerValue)
    {
        // Only this header is handled, and its value is not written anywhere. Instead it is used
        // to track the invoked object as a forked job; any other header is ignored.
        if (headerName == "ralbevelheader")
        {
            TransactionMonitoringService.getTransactionMonitor().trackForkedJobInstance(invokedObject,
                new ForkCorrelationInfo(headerValue));
        }
    }

    protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall? currentExitCall, object? invokedObject, string className,
        string methodName, object?[]? paramValues, Exception? thrownException, object? returnValue,
        SnapshotExitCall? exitCallDetail)
    {
        exitCallDetail.setDetailString(GetResolver(invokedObject).GetDetails());
        // Reads _resolver directly, relying on GetResolver in the line above having just made it
        // non-null; exitCallDetail must also be non-null.
        exitCallDetail.setProperties(new[] { new NameValuePair("Operation", _resolver.Action) });
        base.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues, thrownException,
            returnValue,
            exitCallDetail);
    }

    protected internal override string? GetContinuationDetails(object? invokedObject, object?[]? paramValues, Exception? thrownException,
        object returnValue,
        CurrentExitCall? currentExitCall)
    {
        return GetResolver(invokedObject).GetDetails();
    }

    protected internal override TransactionExitPointType? getExitPointType() => TransactionExitPointType.WCF;

    protected internal override object? GetCorrelationObject(object? invokedObject, object?[]? paramValues, object? returnValue) => invokedObject;

    protected override ContinuationType GetContinuationType(object invokedObject, object?[]? paramValues, object? returnValue) => ContinuationType;

    public override void MethodEnd(object? state, MethodExecutionEnv env)
    {
        base.MethodEnd(state, env);
        // Cleared after the base handling so the next call on this thread builds a fresh resolver
        // from its own invoked object.
        _resolver = null;
    }
}
