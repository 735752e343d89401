/*
 * Attribute carrying a property key, a default value and a description, each starting as an empty
 * string.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config.acnp
{
	using Attribute = System.Attribute;

	public class NodeProperty : Attribute
	{
		public string key = "";
		public object defaultValue = "";
		public string description = "";
	}
}
