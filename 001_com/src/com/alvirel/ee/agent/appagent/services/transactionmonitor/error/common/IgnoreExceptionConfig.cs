/*
 * Models one ignore rule. The rule is either the wildcard "*", which matches on message alone, or
 * a colon-separated list of names whose entries after the first describe an inner-exception chain.
 * update stores the names. It then appends the message pattern to a flat list, or walks and
 * creates nested ExceptionCauseMap nodes along the cause names and sets the pattern at the last
 * node. patternMatchFoundInMessage tests the flat patterns against messages down the
 * inner-exception chain. messageAndCauseMatchFoundInException walks the cause tree recursively
 * against an exception's chain of inner exceptions.
 */
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using Enumerable = System.Linq.Enumerable;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	/// <summary>
	/// This is a configuration model for the IgnoreExceptionsConfiguration
	/// 
	/// Example [IgnoreExceptionsConfiguration] :
	/// 
	/// &lt;ignoreExceptions&gt;
	///	&lt;ignoreException&gt;
	///		&lt;exceptionClassNames&gt;java.lang.ArrayIndexOutOfBoundsException&lt;/exceptionClassNames&gt;
	///	&lt;/ignoreException&gt;
	///	&lt;ignoreException&gt;
	///		&lt;exceptionClassNames&gt;java.lang.IndexOutOfBoundsException&lt;/exceptionClassNames&gt;
	///		&lt;matchingPatternInMessage&gt;
	///			&lt;matchType&gt;MATCHES_REGEX&lt;/matchType&gt;
	///			&lt;matchPattern&gt;^.*OutOfBounds.*Exception.*&lt;/matchPattern&gt;
	///		&lt;/matchingPatternInMessage&gt;
	///	&lt;/ignoreException&gt;
	///&lt;/ignoreExceptions&gt;
	/// 
	/// 
	/// </summary>
	public class IgnoreExceptionConfig
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.error.IgnoreExceptionConfig");

		/// <summary>
		/// Actually (*) or can be (*:*)
		/// </summary>
		public const string ALL_EXCEPTIONS_WILDCARD = "*";
		public const string COLON_DELIMITER = ":";

		/// <summary>
		/// Patterns for wildcard and single-name rules. Multi-name rules put theirs in causeMap
		/// instead.
		/// </summary>
		private IList<StringMatch> matchingPatternsInMessage = new List<StringMatch>();

		/// <summary>
		/// Root of a tree keyed by cause type names. A node marked as an end carries message
		/// patterns.
		/// </summary>
		private ExceptionCauseMap causeMap = new ExceptionCauseMap();

		private string exceptionClassNames;

		internal bool msgPatternConfigured = false;
		internal bool causeConfigured = false;

		public IgnoreExceptionConfig()
		{
		}

		/// <returns> true if the wildcard was configured, else false. </returns>
		public virtual bool update(string exceptionClassNames, StringMatch matchingPatternInMessage)
		{
			// Each call overwrites the names, but patterns and cause nodes build up across calls.
			// The wildcard check ignores case.
			this.exceptionClassNames = exceptionClassNames;
			if (StringOperations.eqIgnoresCase(this.exceptionClassNames, ALL_EXCEPTIONS_WILDCARD))
			{
				matchingPatternsInMessage.Add(matchingPatternInMessage);
				return true;
			}
			else
			{
				IStringTokenizer commaSepToks = StringOperations.createStringTokenizer(exceptionClassNames, COLON_DELIMITER);
				// msgPatternConfigured reflects only the latest call. causeConfigured stays true
				// once any call had more than one name, because it is ORed with its old value.
				msgPatternConfigured = hasValidPattern(matchingPatternInMessage);
				causeConfigured = commaSepToks.countTokens() > 1 | causeConfigured;
				// Example: "A" is one token and goes to the flat list. "A:B:C" skips A, creates
				// node B under the root and node C under B, and sets the pattern at C.
				if (commaSepToks.countTokens() == 1)
				{
					matchingPatternsInMessage.Add(matchingPatternInMessage);
					return false;
				}
				else
				{
					// Get rid of the first token since it is never null.
					ExceptionCauseMap currentChm = causeMap;
					commaSepToks.nextToken();
					while (commaSepToks.hasMoreElements())
					{
						string s = commaSepToks.nextToken();
						// Existing nodes are reused, so rules A:B and A:B:C share node B.
						if (!currentChm.containsKey(s))
						{
							currentChm.put(s, new ExceptionCauseMap());
						}
						currentChm = currentChm.get(s);
					}
					currentChm.setEnd(matchingPatternInMessage);
					return false;
				}
			}
		}

		private bool hasValidPattern(StringMatch matchPattern)
		{
			// A null pattern is not valid. NOT_EMPTY counts as valid even when its pattern string
			// is empty.
			if (matchPattern == null)
			{
				return false;
			}
			else if (matchPattern.getMatchType().GetValueOrDefault() == StringMatchType.NOT_EMPTY)
		   {
				return true;
		   }
			return !StringMatch.isEmptyPattern(matchPattern.getMatchPattern());
		}
		/// <summary>
		/// Searching until the 1st match with no depth limit 
		/// </summary>
		public virtual bool patternMatchFoundInMessage(System.Exception t)
		{
			return patternMatchFoundInMessage(t, int.MaxValue);
		}
		/// <summary>
		/// Searching until the 1st match with maximum depth limit
		/// </summary>
		public virtual bool patternMatchFoundInMessage(System.Exception t, int depth)
		{
			bool tracing = logger.IsTraceEnabled;
		
			if (t == null)
			{
				return false;
			}
			// A depth below 1 means no limit. Depth 2 checks t and its first inner exception.
			if (depth < 1)
			{
				depth = int.MaxValue;
			}

			for (int i = 0; t != null && i < depth; t = t.InnerException, i++)
			{
				string message = t.Message;
				foreach (StringMatch p in matchingPatternsInMessage)
				{
					if (tracing)
					{
						logger.Trace($"Attempting to match pattern : {p}");
					}
					// Null entries, which a call with a null pattern can add, are skipped.
					if (p != null && p.matchString(message))
					{
						return true;
					}
					else if (tracing)
					{
						logger.Trace($"Did not match pattern : {p}");
					}
				}

				// For a wildcard rule only the outermost message is checked, because the loop ends
				// after the first level.
				if (StringOperations.eqIgnoresCase(this.exceptionClassNames, ALL_EXCEPTIONS_WILDCARD))
				{
					// Nothing to match against the cause
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Message match module
		/// </summary>
		public virtual bool messageAndCauseMatchFoundInException(System.Exception t)
		{
			bool tracing = logger.IsTraceEnabled;
			// A wildcard rule matches here with no message check at all.
			if (StringOperations.eqIgnoresCase(this.exceptionClassNames, ALL_EXCEPTIONS_WILDCARD))
			{
				return true;
			}

			// This outermost message is the one tested at every level of the cause walk, not each
			// cause's own message.
			string errorMessage = t.Message;

			ExceptionCauseMap currentChm = causeMap;
			if (tracing && currentChm.isEnd())
			{
				logger.Trace($"With cause set attempting to match pattern: {string.Join(",", Enumerable.ToArray(Enumerable.Select(currentChm.getMatchingPatternInMessage(), p => p.ToString())))}");
			}
			// If the root node itself ends a chain, the rule can match before any cause is looked
			// at.
			if (currentChm.isEnd() && currentChm.matchErrorMessage(errorMessage))
			{
				if (tracing)
				{
					logger.Trace($"Matched pattern: {currentChm.getMatchedPatternInMessage()}");
				}
				return true;
			}

			return messageAndCauseMatchFoundHelper(t, currentChm, errorMessage);
		}

		/// <summary>
		/// Loops down the chain. For each exception it looks up the inner exception's type name
		/// among currentChm's children. On a hit, either that child ends a chain and its pattern
		/// matches, or the search goes on from the cause with the child node. Returns false at the
		/// first exception that has no inner exception.
		/// </summary>
		private bool messageAndCauseMatchFoundHelper(System.Exception t, ExceptionCauseMap currentChm, string errorMessage)
		{
			bool tracing = logger.IsTraceEnabled;
			for (; t != null; t = t.InnerException)
			{
				System.Exception throwableCause = t.InnerException;
				if (tracing && throwableCause == null)
				{
					logger.Trace("Cause configured but cause in the exception is null so not ignoring");
				}

				if (throwableCause == null)
				{
					// Because t also moves down, a rule can match causes at any depth. For rule
					// A:C and an exception X with inner Y with inner C: at X, Y is not in the map;
					// at Y, C is found.
					return false;
				}

				string name = ReflectionUtilityCommon.getName(throwableCause.GetType());
				if (tracing)
				{
					logger.Trace($"Cause Class Name is: {name}");
				}

				if (currentChm.containsKey(name))
				{
					ExceptionCauseMap causeChm = currentChm.get(name);
					if (tracing && causeChm.isEnd())
					{
						logger.Trace($"With cause set attempting to match pattern: {string.Join(",", Enumerable.ToArray(Enumerable.Select(causeChm.getMatchingPatternInMessage(), p => p.ToString())))} with: {errorMessage}");
					}

					if (causeChm.isEnd() && causeChm.matchErrorMessage(errorMessage))
					{
						if (tracing)
						{
							logger.Trace($"Matched pattern: {causeChm.getMatchedPatternInMessage()}");
						}
						return true;
					}

					// If the deeper search fails, the loop goes on down the chain with the same
					// node.
					if (messageAndCauseMatchFoundHelper(throwableCause, causeChm, errorMessage))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
