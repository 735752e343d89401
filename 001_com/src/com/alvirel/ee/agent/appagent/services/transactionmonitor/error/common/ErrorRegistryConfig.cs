/*
 * Holds the set of exception type names to ignore, which always includes a fixed default set. It
 * swaps in a new set when the "exceptions-to-ignore" property of TransactionMonitoringService
 * changes. Construction registers the listener, starts from the default set and registers the
 * instance with ErrorObjectFactory. ignoreException then checks an exception's type name against
 * the current set.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;
using static com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.IgnoreExceptionConfig;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class ErrorRegistryConfig : IServicePropertyListener
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.error.ErrorRegistryConfig");

		public const string EXCEPTIONS_TO_IGNORE_KEY = "exceptions-to-ignore";

		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Parsed property
		/// values are added on top of it and never replace it.
		/// </summary>
		private static readonly ADHashSet<string> defaultSet = new ADHashSet<string>();

		/// <summary>
		/// Volatile, and replaced whole rather than edited in place, so ignoreException sees either
		/// the old set or the new one. It starts out as defaultSet itself.
		/// </summary>
		private volatile ADHashSet<string> exceptionsToIgnore;

		static ErrorRegistryConfig()
		{
			defaultSet.add("org.jruby.exceptions.JumpException$BreakJump");
			defaultSet.add("org.jruby.exceptions.JumpException$FlowControlException");
			defaultSet.add("org.jruby.exceptions.JumpException$NextJump");
			defaultSet.add("org.jruby.exceptions.JumpException$RedoJump");
			defaultSet.add("org.jruby.exceptions.JumpException$RetryJump");
			defaultSet.add("org.jruby.exceptions.JumpException$ReturnJump");
			defaultSet.add("org.jruby.exceptions.JumpException$SpecialJump");
		}

		public ErrorRegistryConfig(IConfigManager configManager)
		{
			registerConfigProperties(configManager);
			exceptionsToIgnore = defaultSet;
			ErrorObjectFactory.registerErrorRegistryConfig(this);
		}

		private void registerConfigProperties(IConfigManager configManager)
		{
			string[] propertyNames = new string[]{EXCEPTIONS_TO_IGNORE_KEY};
			configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", (propertyNames), this);
		}

		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			if (EXCEPTIONS_TO_IGNORE_KEY.Equals(propertyName))
			{
				// The value is split on commas into a set. That set is merged with a fresh copy of
				// the defaults, so the result always contains every default name.
				ADHashSet<string> newSet = StringOperations.parseCommaSeparatedStringAsSet(newPropertyValue);
				ADHashSet<string> newExceptionsToIgnore = new ADHashSet<string>();
				newExceptionsToIgnore.addAll(defaultSet);
				newExceptionsToIgnore.addAll(newSet);
				if (logger.IsDebugEnabled)
				{

					logger.Debug($"Will Ignore Exceptions {newExceptionsToIgnore}");
				}
				// The new set is fully built before this single assignment makes it visible.
				exceptionsToIgnore = newExceptionsToIgnore;
			}
		}

		public virtual bool ignoreException(System.Exception t)
		{
			// Compares only the thrown object's own type name, not base types or inner exceptions.
			return exceptionsToIgnore.contains(ReflectionUtilityCommon.getName(t.GetType()));
		}
	}

}
