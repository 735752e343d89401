/*
 * Instruments grain calls that arrive at an Orleans silo as POCO transaction entry points.
 * MethodBegin passes the call's target, type, name and arguments to the base entry-point logic.
 * This class supplies that logic with a payload built from the arguments, a correlation-header
 * check and an OrleansTransactionAcceptor. MethodEnd defers completion until the call's task ends.
 * EndTransaction then closes the transaction with the exception and return value and clears the
 * held payload.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.constants;

namespace AlviRel.Agent.Interceptors.Orleans {

  /// <summary>
  /// The Orleans Silo grain call entry interceptor
  /// <para>The silo is the actual process containing the grain classes;
  /// it's the process addressed by inbound messages from a gateway</para>
  /// </summary>

  internal class OrleansSiloEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ITaskEndInterceptor {
    public const string Name = "Orleans Silo Grain Entry";

    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.OrleansSiloEntryInterceptor");

    /// <summary>
    /// Reused by GetOrCreatePayload while set; EndTransaction clears it.
    /// </summary>
    private OrleansSiloPayload payload = null;

    private OrleansSiloPayload GetOrCreatePayload(object invokedObject, object[] paramValues) {
      // When no payload is held, each call builds a new one, which reads the correlation header
      // from the third argument.
      return payload ?? new OrleansSiloPayload(invokedObject, paramValues);
    }

    public override string getName() {
      return Name;
    }

    public override string getDescription() {
      return "Orleans Silo Grain Entry Interceptor";
    }

    public override string getEntryPointType() {
      return TransactionEntryPointTypeString.POCO;
    }

    public override int getInterceptorId() {
      return -1;
    }

    public object MethodBegin(MethodExecutionEnv env) {
      return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues,
        env.CurrentTransformationContextId);
    }

    public void MethodEnd(object state, MethodExecutionEnv env) {
      if (state == null)
        return;
      // A non-null state is registered for task-end handling, with this interceptor as the
      // ITaskEndInterceptor whose EndTransaction receives it.
      Interceptors.NoDependency.Task.TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
    }

    protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className,
      IMatchPointPayload payload) {
      // Adds a POCO display mapping such as "Orleans - MyGrain" once per class name; later calls
      // find the mapping and return early.
      if (TransactionMonitoringService.getTransactionMonitor()
        .getSnapshotService()
        .hasMappingForClassName(className)) return;
      TransactionMonitoringService.getTransactionMonitor()
        .getSnapshotService()
        .addClassMapping(className, CallType.POCO, $"Orleans - {className}");
    }

    protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject,
      string className, string methodName, object[] paramValues, int transformationId) {
      return GetOrCreatePayload(invokedObject, paramValues);
    }

    protected internal override ITransactionAcceptor getTransactionAcceptor() {
      return new OrleansTransactionAcceptor(TransactionMonitoringService.getTransactionMonitor());
    }

    protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName,
      object[] paramValues) {
      // This builds its own payload when none is held, so the header is read from the arguments
      // again here.
      var payload = GetOrCreatePayload(invokedObject, paramValues);
      return payload.HasCorrelationHeader;
    }

    public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task) {
      onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.Exception as Exception,
        env.Returnvalue, env.CurrentTransformationContextId);
      // Cleared so that a later call on this interceptor does not pick up this call's payload.
      payload = null;
    }
  }

}
