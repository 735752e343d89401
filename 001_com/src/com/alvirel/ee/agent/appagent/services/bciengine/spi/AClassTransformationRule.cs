namespace com.alvirel.ee.agent.appagent.services.bciengine.spi
{
    /// <summary>
    /// A marker base only. The protected constructor allows creation through subclasses alone.
    /// </summary>
    public abstract class AClassTransformationRule
    {
        // base class, do not instantiate
        protected AClassTransformationRule()
        {
        }
    }
}
