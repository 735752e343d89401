/*
 * Takes at most one inline snapshot sample per flag set at method begin: OnMethodBegin raises a
 * per-thread flag, and the first OnMethodEnd on that thread to see it clears the flag and samples
 * the current transaction's snapshot. The flag is a single bool, so nested calls that all begin
 * before any of them ends produce one sample, not one each.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace AlviRel.Agent.Interceptors.Async
{
  internal class MethodWithTaskReturnInterceptor : AAsyncHelperInterceptor
  {
    public const string Name = "MethodWithTaskReturn";
    [System.ThreadStatic]
    private static bool _needsSample;

    public override string getName() => Name;

    protected override object OnMethodBegin(MethodExecutionEnv env)
    {
      _needsSample = true;
      return null;
    }

    protected override void OnMethodEnd(object state, MethodExecutionEnv env)
    {
      if (!_needsSample)
        return;
      _needsSample = false;
      ICurrentTransactionContext transactionContext = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
      if (transactionContext == null || !transactionContext.isSnapshotEnabled() || transactionContext.getCurrentExitCall() != null)
        return;
      com.alvirel.ee.agent.appagent.services.snapshot.Snapshot snapshot = transactionContext.getSnapshot();
      if (snapshot == null)
        return;
      snapshot.collectInlineSample(null);
    }
  }
}
