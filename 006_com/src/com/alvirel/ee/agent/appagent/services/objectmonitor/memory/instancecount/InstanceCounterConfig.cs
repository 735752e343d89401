using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount
{
	/// <summary>
	/// Settings handed to an instance counter when it is configured: the classes it must always
	/// find. The set passed in is stored by reference, not copied.
	/// </summary>
	public class InstanceCounterConfig
	{
		private readonly ADHashSet<string> alwaysFindClasses;

		public InstanceCounterConfig(ADHashSet<string> alwaysFindClasses)
		{
			this.alwaysFindClasses = alwaysFindClasses;
		}

		/// <summary>
		/// Shared default with an empty always-find set.
		/// </summary>
		public static readonly InstanceCounterConfig DEFAULT_CONFIG = new InstanceCounterConfig(new ADHashSet<string>(1));
	}
}
