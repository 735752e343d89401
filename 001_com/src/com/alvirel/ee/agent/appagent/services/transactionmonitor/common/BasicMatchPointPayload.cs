/*
 * Wraps one MethodExecutionEnvironment, made in the constructor and reused for the payload's whole
 * life. init fills it with the intercepted call's target, class, method and arguments, and reset
 * clears it so the same payload can serve another call.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class BasicMatchPointPayload : AMatchPointPayload
	{
		protected internal MethodExecutionEnvironment methodEnv;

		public BasicMatchPointPayload()
		{

			methodEnv = new MethodExecutionEnvironment();
		}

		public virtual BasicMatchPointPayload init(object invokedObject, string className, string methodName, object[] paramValues)
		{
			methodEnv.init(invokedObject, className, methodName, paramValues);
			// Returning this lets a caller fill the payload and hand it on in one expression.
			return this;
		}

		public virtual MethodExecutionEnvironment getMethodEnv()
		{
			return methodEnv;
		}

		public override void reset()
		{
			methodEnv.reset();
		}

		public override string ToString()
		{
			System.Text.StringBuilder bldr = new System.Text.StringBuilder();
			bldr.Append("BasicMatchPointPayload");
			bldr.Append("[ env =").Append(methodEnv);
			bldr.Append(']');
			return bldr.ToString();
		}
	}

}
