/*
 * Reports errors from Orleans silo method invocations without starting or ending a transaction.
 * MethodBegin returns no state, and MethodEnd registers the call for task-end handling.
 * EndTransaction, run when the task ends, sends any exception on the environment to the error
 * monitor as an error object.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;

namespace AlviRel.Agent.Interceptors.Orleans {
  /// <summary>
  /// Interceptor for Orleans Silo method invocations
  /// </summary>
  internal class OrleansSiloInvokeInterceptor: IInterceptor, ITaskEndInterceptor {
    public const string Name = "Orleans Silo Method Invoke";
    
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.OrleansSiloInvokeInterceptor");

    public string getName() {
      return Name;
    }

    public object MethodBegin(MethodExecutionEnv env) {
      return null;
    }

    public void MethodEnd(object state, MethodExecutionEnv env) {
      Interceptors.NoDependency.Task.TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
    }
    

    public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task) {
      if (env.Exception != null)
        TransactionMonitoringService.getTransactionMonitor().getErrorMonitor().reportError(ErrorObjectFactory.getErrorObject(env.Exception, null, -1));
    }
  }

}
