namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
    using TransformationTracker = AlviRel.Agent.Services.Safety.TransformationTracker;

    /// <summary>
    /// Same lookup as FastMethodInterceptorDelegatorBoot, offered for the non-fast interceptor
    /// path.
    /// </summary>
    public class MethodInterceptorDelegatorBoot
    {
        /// <summary>
        /// return transformationId of the currently running transformation
        /// </summary>
        /// <returns> transformationId </returns>
        public static int getTransformationId()
        {
            return TransformationTracker.CurrentTransformationId;
        }
    }
}
