using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety;

namespace AlviRel.Agent.Services.Safety
{
    /// <summary>
    /// Tracks the current transformation of the application.
    /// Used to correlate transformations with their
    /// generated events.
    /// </summary>
    internal class TransformationTracker
    {
        /// <summary>
        /// Each thread keeps its own id starting at 0, so concurrent requests never see each
        /// other's transformation.
        /// </summary>
        private static readonly ThreadLocalWithInitialVal<int> CurrentLocalTransformationId = new ThreadLocalWithInitialVal<int>(0);

        /// <summary>
        /// The current transformation id to associate with newly created events.
        /// </summary>
        public static int CurrentTransformationId
        {
            get => CurrentLocalTransformationId.get();
            set => CurrentLocalTransformationId.set(value);
        }
    }
}
