/*
 * Debug event for one class transformation; it keeps the class, method and interceptor names as
 * fields and also joins them into the event object.
 */
namespace com.alvirel.ee.agent.debug.events
{
	/// <summary>
	/// Event that captures class transformation information.
	/// </summary>
	public class AgentDebugTransformationEvent : AgentDebugEventBase
	{
		private const long serialVersionUID = 1871734665993965410L;
		internal string className;
		internal string methodName;
		internal string interceptorName;

		/// <summary>
		/// The event object is the three names joined by colons, for example Foo:bar:Timer; a null
		/// name shows as empty text, as in Foo::Timer.
		/// </summary>
		public AgentDebugTransformationEvent(string type, string className, string methodName, string interceptorName) : base(type, className + ":" + methodName + ":" + interceptorName)
		{
			this.className = className;
			this.methodName = methodName;
			this.interceptorName = interceptorName;
		}

		public virtual string getClassName()
		{
			return className;
		}

		public virtual string getMethodName()
		{
			return methodName;
		}

		public virtual string getInterceptorName()
		{
			return interceptorName;
		}
	}

}
