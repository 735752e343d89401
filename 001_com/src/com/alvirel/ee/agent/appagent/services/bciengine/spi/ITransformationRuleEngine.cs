/*
 * Stores TransformationInfo entries and looks them up again by integer transformation ID.
 */
namespace com.alvirel.ee.agent.appagent.services.bciengine.spi
{
    public interface ITransformationRuleEngine
    {
        void AddTransformationInfo(TransformationInfo info);

        TransformationInfo getTransformationInfo(int transformationId);
    }
}
