/*
 * Callback that receives a property name and its new value, both as strings.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
namespace com.alvirel.ee.agent.commonservices
{
    public interface IPropertyChangeListener
    {
        void propertyChanged(string propertyName, string newPropertyValue);
    }
}
