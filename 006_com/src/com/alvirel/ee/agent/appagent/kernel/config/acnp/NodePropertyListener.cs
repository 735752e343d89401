namespace com.alvirel.ee.agent.appagent.kernel.config.acnp
{
	using Attribute = System.Attribute;

	/// <summary>
	/// Marks a class or method as a node property listener under the given id, empty by default.
	/// </summary>
	public class NodePropertyListener : Attribute
	{
		public string id = "";

		/// <summary>
		/// A boxed int that a listener can update in place.
		/// </summary>
		public sealed class IntHolder
		{
			public int val;
		}
	}
}
