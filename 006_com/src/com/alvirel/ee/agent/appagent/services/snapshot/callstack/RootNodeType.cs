/*
 * Lists three kinds of root node for a snapshot call stack.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	public enum RootNodeType
	{
		INTERCEPTOR,
		ROOT,
		CUSTOM
	}
}
