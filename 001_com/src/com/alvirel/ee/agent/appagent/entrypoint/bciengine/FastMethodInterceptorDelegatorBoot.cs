namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
    using TransformationTracker = AlviRel.Agent.Services.Safety.TransformationTracker;

    /// <summary>
    /// Static access to the id of the transformation currently running.
    /// </summary>
    public class FastMethodInterceptorDelegatorBoot
    {
        /// <returns> transformationId of the currently running transformation. </returns>
        public static int getTransformationId()
        {
            // Reads from TransformationTracker and keeps no state here.
            return TransformationTracker.CurrentTransformationId;
        }
    }
}
