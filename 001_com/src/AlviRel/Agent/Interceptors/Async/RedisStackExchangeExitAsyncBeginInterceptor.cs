/*
 * Records Redis calls as asynchronous cache exit calls, but only while
 * RedisStackExchangeBaseEntryInterceptor reports an active entry on the same thread; otherwise
 * both hooks do nothing. Backend host resolution happens at method begin through a lazily created
 * RedisStackExchangeResolver. The same resolver supplies the detail string for snapshots and for
 * continuations. The value returned by the intercepted call serves as the correlation object, and
 * its IAsyncResult completion state tells the base class whether the async call has already
 * finished.
 */
using static AlviRel.Agent.Instrumentors.Redis;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;
using System.Threading;

namespace AlviRel.Agent.Interceptors.Async
{
  internal class RedisStackExchangeExitAsyncBeginInterceptor : AExitPointInterceptorAsyncBegin
  {
    public const string Name = "Redis StackExchange Exit Async Begin";
    private const string ExitPointName = "Redis Cache";
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.RedisStackExchangeAsyncExitInterceptor");
    /// <summary>
    /// Created on first use by GetOrCreateResolver and shared by all calls on this interceptor
    /// instance.
    /// </summary>
    private RedisStackExchangeResolver _backendResolver;

    /// <summary>
    /// Under a race LazyInitializer may run the factory on more than one thread, but only one
    /// resolver is stored and returned to every caller.
    /// </summary>
    private RedisStackExchangeResolver GetOrCreateResolver() => LazyInitializer.EnsureInitialized<RedisStackExchangeResolver>(ref this._backendResolver, (Func<RedisStackExchangeResolver>) (() => new RedisStackExchangeResolver()));

    public override string getName() => "Redis StackExchange Exit Async Begin";

    public override string getDescription() => "Redis StackExchange Exit Async Begin Interceptor";

    public override int getInterceptorId() => FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.RedisStackExchangeExitAsyncBeginInterceptor);

    protected internal override string getExitPointName() => "Redis Cache";

    protected internal override TransactionExitPointType? getExitPointType() => new TransactionExitPointType?(TransactionExitPointType.CACHE);

    protected internal override bool isMetricsReporter() => true;

    protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall) => true;

    protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId) => false;

    public override object MethodBegin(MethodExecutionEnv env)
    {
      // Begin and end apply the same test, so the base class only sees an end for calls whose
      // begin it handled.
      if (!RedisStackExchangeBaseEntryInterceptor.InRedisBaseExecuteAsyncOnThisThread)
      {
        Log.Debug("Skipping Redis backend discovery. ConnectionMultiplexer.ExecuteAsyncImpl not called from RedisBase.");
        Log.Trace($"Execution stack: {(object) new StackTrace()}");
        return (object) null;
      }
      return base.MethodBegin(env);
    }

    public override void MethodEnd(object state, MethodExecutionEnv env)
    {
      // Relies on the base-entry counter still being raised when this end runs; if it has already
      // dropped to zero, base.MethodEnd is skipped even though base.MethodBegin ran.
      if (!RedisStackExchangeBaseEntryInterceptor.InRedisBaseExecuteAsyncOnThisThread)
        return;
      base.MethodEnd(state, env);
    }

    protected override bool IsAsyncCallAlreadyComplete(
      object invokedObject,
      object[] paramValues,
      object returnValue)
    {
      // A null or non-IAsyncResult return counts as not complete, and a returned task that has
      // already finished counts as complete.
      return returnValue is IAsyncResult asyncResult && asyncResult.IsCompleted;
    }

    protected internal override object GetCorrelationObject(
      object invokedObject,
      object[] paramValues,
      object returnValue)
    {
      // The returned object itself identifies the async call.
      return returnValue;
    }

    /// <summary>
    /// Empty: no header is written into the Redis call.
    /// </summary>
    protected internal override void ReplaceHeader(
      object invokedObject,
      object[] paramValues,
      Exception thrownException,
      object returnValue,
      string headerName,
      string headerValue)
    {
    }

    protected internal override IFastBackendResolver getBackendResolver(
      object invokedObject,
      string className,
      string methodName,
      object[] paramValues,
      Exception thrownException,
      object returnValue,
      IRequestDataStore context,
      CurrentExitCall exitCall)
    {
      return (IFastBackendResolver) this.GetOrCreateResolver();
    }

    protected internal override void addBackendCallDetailsForSnapshot(
      CurrentExitCall currentExitCall,
      object invokedObject,
      string className,
      string methodName,
      object[] paramValues,
      Exception thrownException,
      object returnValue,
      SnapshotExitCall exitCallDetail)
    {
      // The detail string is set before the base method adds its own details to exitCallDetail.
      exitCallDetail.setDetailString(this.GetOrCreateResolver().GetDetails(AlviRel.Common.Utilities.TypeUtils.Marker.Mark<IConnectionMultiplexer>(invokedObject)));
      base.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallDetail);
    }

    protected internal override string GetContinuationDetails(
      object invokedObject,
      object[] paramValues,
      Exception thrownException,
      object returnValue,
      CurrentExitCall currentExitCall)
    {
      // Uses the same resolver call as the snapshot detail string, so continuations and snapshots
      // carry matching details.
      return this.GetOrCreateResolver().GetDetails(AlviRel.Common.Utilities.TypeUtils.Marker.Mark<IConnectionMultiplexer>(invokedObject));
    }
  }
}
