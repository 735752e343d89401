namespace com.alvirel.ee.agent.util.bounded.collections
{
    /// <summary>
    /// Told when a bounded collection grows past its upper limit.
    /// </summary>
    public interface IBoundsOverFlowHandler
    {
        void onCollectionOverFlow(BoundsEnforcer boundsEnforcer);
    }
}
