/*
 * Callback that receives a property's name and its new value as a string.
 */
namespace com.alvirel.ee.agent.commonservices
{
	public interface IPropertyChangeListener
	{
		void propertyChanged(string propertyName, string newPropertyValue);
	}

}
