/*
 * A module type whose two constructors keep no state.
 */
namespace com.alvirel.ee.agent.appagent.java9
{
	public class Java9Module
	{
		public Java9Module(global::AlviRel.Utils.Wrappers.Instrumentation instrumentation)
		{
		}

		public Java9Module()
		{
		}
	}

}
