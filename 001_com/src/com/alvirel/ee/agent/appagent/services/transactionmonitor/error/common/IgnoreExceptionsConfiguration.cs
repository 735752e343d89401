/*
 * Builds lookup tables of exception class names to ignore, each optionally paired with a message
 * pattern, from two parallel arrays. Every entry goes into ignoredExceptions, keyed by the text
 * before its first colon. When the nested-message property is on at construction time, the entry
 * also goes into ignoredChainedExceptions under every colon-separated prefix of its chain. All
 * filling happens in the constructor, so later reads see fixed maps.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public class IgnoreExceptionsConfiguration
	{
		/// <summary>
		/// Set when an IgnoreExceptionConfig.update call in the non-nested path returns true; read
		/// through allExceptionsWildcardPresent.
		/// </summary>
		internal bool allExceptionsWildcardPresentField;
		internal com.alvirel.ee.util.csspecific.collections.ADHashMap<string, IgnoreExceptionConfig> ignoredExceptions = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, IgnoreExceptionConfig>(1);
		internal com.alvirel.ee.util.csspecific.collections.ADHashMap<string, IgnoreExceptionConfig> ignoredChainedExceptions = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, IgnoreExceptionConfig>(1);
		public IgnoreExceptionsConfiguration(string[] ignoredExceptionClassNames, com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch[] ignoredMsgPatterns)
		{
			// A null name array leaves both maps empty and the flag false, whatever the patterns
			// are.
			if (ignoredExceptionClassNames == null)
			{
				return;
			}
			// An empty pattern array is treated like null, so names are registered without
			// patterns instead of failing the length check.
			if (ignoredMsgPatterns != null && ignoredMsgPatterns.Length == 0)
			{
				ignoredMsgPatterns = null;
			}
			if (ignoredMsgPatterns != null && ignoredExceptionClassNames.Length != ignoredMsgPatterns.Length)
			{
				throw new System.ArgumentException("The sizes of ignoredExceptionClasses[" + ignoredExceptionClassNames.Length.ToString() + "] and ignoredMsgPatterns[" + ignoredMsgPatterns.Length.ToString() + "] arrays are not equal");
			}
			for (int i = 0; i < ignoredExceptionClassNames.Length; i++)
			{
				// Null names become "*" inside the caller's own array, and that value is then used
				// as the class name.
				if (ignoredExceptionClassNames[i] == null)
				{
					ignoredExceptionClassNames[i] = "*";
				}
				com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch pattern = ignoredMsgPatterns != null ? ignoredMsgPatterns[i] : null;
				if (IgnoreNestedExceptionMessageConfig.isPropertyEnabled())
				{
					handleAddNestedException(ignoredExceptionClassNames[i], pattern);
				}
				handleAddNonNestedException(ignoredExceptionClassNames[i], pattern);
			}
		}
		private void handleAddNestedException(string ignoredExceptionClassName, com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch pattern)
		{
			// For "A:B:C" the loop adds keys "A", "A:B" and "A:B:C", updating each with the last
			// segment of its prefix ("A", "B", "C") and the same pattern, so entries sharing a
			// prefix update one config.
			string[] exceptionChains = StringHelperClass.StringSplit(ignoredExceptionClassName, ":", true);
			for (int i = 1; i <= exceptionChains.Length; i++)
			{
				string key = createPrefixTill(exceptionChains, i);
				IgnoreExceptionConfig config = ignoredChainedExceptions.get(key);
				if (config == null)
				{
					config = new IgnoreExceptionConfig();
				}
				config.update(exceptionChains[i - 1], pattern);
				ignoredChainedExceptions.put(key, config);
			}
		}
		private string createPrefixTill(string[] exceptionChains, int until)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			for (int i = 0; i < until; i++)
			{
				builder.Append(exceptionChains[i]);
				builder.Append(":");
			}
			// Drops the trailing colon; callers pass until of at least 1, so the builder is never
			// empty here.
			builder.Remove(builder.Length - 1, 1);
			return builder.ToString();
		}
		private void handleAddNonNestedException(string ignoredExceptionClassName, com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch pattern)
		{
			// if ignoredExceptionClassName is a chain of exceptions, the first part is used as the key
			int all = ignoredExceptionClassName.IndexOf(":");
			if (all < 0)
			{
				all = ignoredExceptionClassName.Length;
			}
			// For "A:B" the key is "A" while update receives the full "A:B".
			string firstException = ignoredExceptionClassName.Substring(0, all);
			IgnoreExceptionConfig exceptionConfig = ignoredExceptions.get(firstException);
			if (exceptionConfig == null)
			{
				exceptionConfig = new IgnoreExceptionConfig();
				if (exceptionConfig.update(ignoredExceptionClassName, pattern))
				{
					allExceptionsWildcardPresentField = true;
				}
				ignoredExceptions.put(firstException, exceptionConfig);
			}
			else
			{
				if (exceptionConfig.update(ignoredExceptionClassName, pattern))
				{
					allExceptionsWildcardPresentField = true;
				}
			}
		}
		public virtual bool allExceptionsWildcardPresent()
		{
			return allExceptionsWildcardPresentField;
		}
	}
}
