/*
 * Holds one logging framework's MDC settings, fixed at construction: the key, target class name,
 * put and remove method names with their parameter types, and a cache slot index.
 */
namespace com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor
{
	public class LogGuidInjector
	{

		private readonly string key;
		private readonly string className;
		private readonly string putMethod;
		private readonly System.Type[] putArgs;
		private readonly string removeMethod;
		private readonly System.Type[] removeArgs;
		private readonly int cacheIndex;


		public LogGuidInjector(string key, string className, string putMethod, System.Type[] putArgs, string removeMethod, System.Type[] removeArgs, int cacheIndex)
		{
			this.key = key;
			this.className = className;
			this.putMethod = putMethod;
			this.putArgs = putArgs;
			this.removeMethod = removeMethod;
			this.removeArgs = removeArgs;
			this.cacheIndex = cacheIndex;
		}

		public virtual string getKey()
		{
			return key;
		}

		public virtual string getClassName()
		{
			return className;
		}

		public virtual string getPutMethod()
		{
			return putMethod;
		}

		/// <summary>
		/// Returns the stored array itself, so a caller that writes into it changes the types every
		/// later caller sees.
		/// </summary>
		public virtual System.Type[] getPutArgs()
		{
			return putArgs;
		}

		public virtual string getRemoveMethod()
		{
			return removeMethod;
		}

		public virtual System.Type[] getRemoveArgs()
		{
			return removeArgs;
		}

		/// <summary>
		/// The values in use are 0 and 1, set by LogGuidInjectionConstants.
		/// </summary>
		public virtual int getCacheIndex()
		{
			return cacheIndex;
		}
	}
}
