/*
 * ClearableThreadLocal whose initialValue returns the one value given at construction, so for a
 * reference type every thread starts with that same object.
 */
using com.alvirel.ee.agent.util;




namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{

	public class ThreadLocalWithInitialVal<T> : ClearableThreadLocal<T>
	{
		private T initialVal;

		public ThreadLocalWithInitialVal(T initVal)
		{
			initialVal = initVal;
		}

		protected internal override T initialValue()
		{
			return initialVal;
		}
	}

}
