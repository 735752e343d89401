/*
 * Answers each of the four Java version checks with a constant false.
 */
namespace com.alvirel.ee.agent.util
{
	public class JavaVersionUtil
	{
		public static bool isJava8()
		{
			return false;
		}

		public static bool isJava7orHigher()
		{
			return false;
		}

		public static bool isJava8orHigher()
		{
			return false;
		}

		/// <summary>
		/// Ignores minJavaVersion entirely, so null or any version string gives false.
		/// </summary>
		public static bool isRuntimeJavaLessThan(string minJavaVersion)
		{
			return false;
		}
	}

}
