/*
 * Fix is a virtual method with an empty body, and FixInfo is a plain record of a method's class,
 * name, parameter types and status flags.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation
{
	public class BCIFixer
	{
		internal virtual void Fix()
		{
		}

		internal sealed class FixInfo
		{
			internal string className;

			internal string methodName;

			internal string[] parameterTypes;

			internal bool isStatic;

			internal bool isPublic;

			internal bool isApplied;

			internal bool isEnabled;

			internal FixInfo()
			{
			}
		}
	}
}
