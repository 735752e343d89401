/*
 * Attribute carrying one identifier string, empty unless set.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config.acnp
{
	using Attribute = System.Attribute;

	public class NodePropertyListener : Attribute
	{
		public string id = "";
	}
}
