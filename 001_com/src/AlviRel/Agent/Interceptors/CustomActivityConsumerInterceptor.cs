/*
 * Decides whether a custom activity consumer call carries correlation data, using the activity
 * context registered for the current transformation id, while the shared base class does the begin
 * and end dispatch.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;

namespace AlviRel.Agent.Interceptors
{
    internal class CustomActivityConsumerInterceptor : CustomActivityInterceptor
    {
        public const string Name = "CustomActivityConsumerInterceptor";

        public override string getName()
        {
            return Name;
        }
        
        protected override bool IsCorrelationInfoPresent(MethodExecutionEnv env)
        {
            CustomActivityContext ctx = CustomActivityUtil.getActivityContext(TransactionMonitoringService.getTransactionMonitor(), env.CurrentTransformationContextId);
            if (ctx == null)
            {
                return false;
            }

            // An in-process activity counts as correlated without inspecting the call; otherwise a
            // payload pointer configuration is required to locate the data.
            if (ctx.isInProcess())
            {
                return true;
            }

            if (ctx.getPayloadPointerConfig() == null)
            {
                return false;
            }
            
            MethodExecutionEnvironment mthEnv = MethodExecutionEnvironmentUtils.Convert(env);
            // Searches the target object, class, method and arguments for correlation info, with
            // the two remaining inputs left null; any result found means present.
            return CustomActivityUtil.findCorrelationInfo(
                ctx,
                mthEnv.getInvokedObject(),
                mthEnv.getClassName(), 
                mthEnv.getMethodName(),
                mthEnv.getParamValues(),
                null, 
                null,
                TransactionMonitoringService.getTransactionMonitor(), Log) != null;
        }
    }
}
