/*
 * Debug event that carries the class, method and interceptor names of a transformation through
 * read-only getters.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using System;
	
	
	[Serializable]
	public class AgentDebugTransformationEvent:AgentDebugEventBase
	{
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
		
		private const long serialVersionUID = 1871734665993965410L;
		/// <summary>
		/// Set only by code in the same assembly, because no constructor or setter is shown.
		/// </summary>
		internal string className;
		internal string methodName;
		internal string interceptorName;
	}
}
