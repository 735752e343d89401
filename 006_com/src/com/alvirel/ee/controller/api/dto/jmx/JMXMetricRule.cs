/*
 * Declares an empty public class whose only member is an empty parameterless constructor.
 */
namespace com.alvirel.ee.controller.api.dto.jmx
{
	public class JMXMetricRule
	{
		public JMXMetricRule()
		{
		}
	}

}
