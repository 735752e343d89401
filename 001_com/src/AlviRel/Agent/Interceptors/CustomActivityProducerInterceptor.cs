/*
 * A custom activity producer, unlike the consumer, always reports correlation info as present and
 * leaves begin and end dispatch to the shared base class.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;

namespace AlviRel.Agent.Interceptors
{
    internal class CustomActivityProducerInterceptor : CustomActivityInterceptor
    {
        public const string Name = "CustomActivityProducerInterceptor";

        public override string getName()
        {
            return Name;
        }

        protected override bool IsCorrelationInfoPresent(MethodExecutionEnv env)
        {
            return true;
        }
    }
}
