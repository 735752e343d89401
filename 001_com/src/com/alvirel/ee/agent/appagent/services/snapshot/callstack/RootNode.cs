/*
 * Describes a call-graph root by its entry class, entry method and RootNodeType, and provides
 * shared predefined roots. isMatch compares both names by exact string equality.
 */
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	public class RootNode
	{

	  public static readonly RootNode FAST_INTERCEPTOR_ROOT_NODE = RootNodeHelper.FastInterceptorRootNode;
	  public static readonly RootNode INTERCEPTOR_ROOT_NODE = RootNodeHelper.InterceptorRootNode;
	  public static readonly RootNode ROOT_NODE = new RootNode("", "", RootNodeType.ROOT);

	  private string entryClass;
	  private string entryMethod;
	  private RootNodeType? type;

	  public RootNode(string entryClass, string entryMethod, RootNodeType? type)
	  {
		this.entryClass = entryClass;
		this.entryMethod = entryMethod;
		this.type = type;
	  }

	  public virtual string getEntryClass()
	  {
		return entryClass;
	  }

	  public virtual string getEntryMethod()
	  {
		return entryMethod;
	  }

	  public virtual RootNodeType? getType()
	  {
		return type;
	  }

	  public virtual bool isMatch(string className, string methodName)
	  {
		// entryClass and entryMethod must not be null, since Equals is called on them. ROOT_NODE
		// uses empty strings, so it matches only when both the class name and the method name are
		// empty.
		return entryClass.Equals(className) && entryMethod.Equals(methodName);
	  }

	  public override string ToString()
	  {
		// type.Value throws InvalidOperationException when the nullable type is unset, so this
		// call needs a node built with a type.
		return getEntryClass() + ":" + getEntryMethod() + ", " + EnumHelper.getName<RootNodeType>((int)type.Value, type);
	  }
	}

}
