/*
 * Strategy that ignores every status report and lifecycle event. InterceptorStatusMediator starts
 * with its shared INSTANCE and falls back to it on hot disable, so reports have no effect until a
 * real strategy is installed.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;




namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{

	using IBTDataLifecycleListener = com.alvirel.ee.agent.appagent.services.transactionmonitor.IBTDataLifecycleListener;


	public class NoOpStrategy : InterceptorStatusMediatorStrategy, IBTDataLifecycleListener
	{
		/// <summary>
		/// The object has no state, so the single shared instance can be reused freely.
		/// </summary>
		public static readonly NoOpStrategy INSTANCE = new NoOpStrategy();

		public virtual void safeReportStatus(bool success, string className, string methodName, int transformationId, System.Type clazz)
		{
		}

		public virtual void safeReportStatus(bool success, MethodExecutionEnvironment env)
		{
			//Do Nothing
		}

		public virtual void onTransactionMonitorHotDisable()
		{
			//Do nothing
		}

		public virtual void onTransactionMonitorHotEnable()
		{
			//Do nothing
		}
	}

}
