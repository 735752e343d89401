using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using AlviRel.Utils.Wrappers;

namespace AlviRel.Agent.Services.Snapshot.Callstack
{
public class CallGraphGeneratorUtils
{
	/// <summary>
	/// Is this MethodInfo the mapping of the given RootNode?
	/// 
	/// <seealso cref="RootNode.getEntryClass()"/>
	/// <seealso cref="RootNode.getEntryMethod()"/>
	/// </summary>
	internal static bool isEntryMethodDescription(IMethodInfo methodInfo, RootNode node)
	{
	  // A null node never matches; methodInfo itself must not be null.
	  if (node == null)
	  {
		return false;
	  }
	  // Class and method names must both match exactly, using case-sensitive string Equals.
	  if (!methodInfo.getClassName().Equals(node.getEntryClass()))
	  {
		return false;
	  }
	  return methodInfo.getMethodName().Equals(node.getEntryMethod());
	}

}

}
