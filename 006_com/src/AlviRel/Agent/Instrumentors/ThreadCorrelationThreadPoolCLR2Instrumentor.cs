using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class ThreadCorrelationThreadPoolCLR2Instrumentor : AInstrumentor
    {
        public const string DequeueInterceptorName = "Forking Thread Pool CLR2 Callback Object Tracker";
        public const string EnqueueInterceptorName = "Forking Thread Pool Instance Tracker";
        public const string ThreadPoolInterceptorName = "Forking Thread Pool Execution Tracker";

        /// <summary>
        /// Thread-pool correlation for CLR2 is off unless it is enabled explicitly.
        /// </summary>
        public override bool DisabledByDefault => true;

        public ThreadCorrelationThreadPoolCLR2Instrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            /* There are 3 classes that make up threadpools in CLR2.0 based code that we need to instrument in order
             * to track correlation across async execution contexts:
             *   ThreadPoolRequestQueue: This is where enqueue methods end up. This is the first step when a piece of work
             *                           is handed off to the async thread pool
             *   _ThreadPoolWaitCallback: This is the structure that holds tasks execution data. This is the last step
             *                            before a thread in the threadpool begins executing the task.
             *   ExecutionContext: This is where the queued work runs.
             */

            var conf = new MethodTransformation(MethodTransformationType.NoDependency, ThreadPoolInterceptorName, -1);
            // Every class here is limited to DotNet2, because these internal names exist only in
            // that runtime.
            Instrumentation.AddClassToInstrument(
                "System.Threading._ThreadPoolWaitCallback",
                ClassMatchType.IsClass,
                DotNetVersion.DotNet2,
                new MethodMatch("WaitCallback_Context", MethodMatchType.Name, conf)
            );

            Instrumentation.AddClassToInstrument(
                "System.Threading.ExecutionContext",
                ClassMatchType.IsClass,
                DotNetVersion.DotNet2,
                new MethodMatch("runTryCode", MethodMatchType.Name, conf)
            );

            var secondaryConf = new MethodTransformation(MethodTransformationType.NoDependency, DequeueInterceptorName);
            // DeQueue and EnQueue use different interceptors. Enqueue records the instance handed
            // off, and DeQueue tracks the callback object taken out.
            Instrumentation.AddClassToInstrument(
                "System.Threading.ThreadPoolRequestQueue",
                ClassMatchType.IsClass,
                DotNetVersion.DotNet2,
                new MethodMatch("DeQueue", MethodMatchType.Name, secondaryConf),
                new MethodMatch("EnQueue", MethodMatchType.Name, new MethodTransformation(MethodTransformationType.NoDependency, EnqueueInterceptorName))
            );
        }
    }
}
