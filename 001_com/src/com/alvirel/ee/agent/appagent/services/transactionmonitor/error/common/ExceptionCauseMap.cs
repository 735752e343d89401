namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	using System.Collections.Generic;
	using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
	using com.alvirel.ee.util.csspecific.collections;

	/// <summary>
	/// Used to hold the set of root causes, specified by a chain
	/// of exception-class-names.
	/// <pre>
	/// Including the class names indirectly makes the grouping independent of object parameters.
	/// 
	/// Two root exceptions are equivalent, and therefore
	/// should have the same error-id assigned, if they
	/// have the same set of exception pairs and the same order.
	/// </pre>
	/// 
	/// <pre>
	/// If a pattern is set at the end of a cause, the error message is matched against that pattern
	/// to determine if this cause is matched.
	/// </pre>
	/// </summary>
	public class ExceptionCauseMap
	{

		/// <summary>
		/// Each key is one exception class name in the chain, and its value holds the rest of the
		/// chain below that cause.
		/// </summary>
		private readonly ADHashMap<string, ExceptionCauseMap> map = new ADHashMap<string, ExceptionCauseMap>();
		/// <summary>
		/// Set when a registered chain stops at this node; a node can be an end and still have
		/// deeper entries in the map.
		/// </summary>
		private bool end = false;
		/// <summary>
		/// Patterns added through setEnd(StringMatch) accumulate, so one end node can accept
		/// several different messages.
		/// </summary>
		private readonly IList<StringMatch> matchingPatternsInMessage = new List<StringMatch>();
		private StringMatch matchedPatternInMessage = null;

		public virtual bool containsKey(string causeClassName)
		{
			return map.containsKey(causeClassName);
		}

		public virtual void put(string causeClassName, ExceptionCauseMap mapToAdd)
		{
			map.put(causeClassName, mapToAdd);
		}

		public virtual ExceptionCauseMap get(string causeClassName)
		{
			return map.get(causeClassName);
		}

		public virtual void clear()
		{
			map.clear();
		}

		public virtual int causeMapSize()
		{
			return map.Count;
		}

		public virtual void setEnd()
		{
			end = true;
		}

		public virtual void setEnd(StringMatch errorMessagePattern)
		{
			end = true;
			matchingPatternsInMessage.Add(errorMessagePattern);
		}

		public virtual bool isEnd()
		{
			return end;
		}

		public virtual IList<StringMatch> getMatchingPatternInMessage()
		{
			return matchingPatternsInMessage;
		}

		/// <summary>
		/// Patterns are tried in insertion order and the first hit wins. With no patterns this
		/// always returns false.
		/// </summary>
		public virtual bool matchErrorMessage(string errorMessage)
		{
			foreach (StringMatch errorMessagePattern in matchingPatternsInMessage)
			{
				if (errorMessagePattern != null && errorMessagePattern.matchString(errorMessage))
				{
					// Only overwritten on a match; a later failed match leaves the previous
					// pattern in place.
					matchedPatternInMessage = errorMessagePattern;
					return true;
				}
			}
			return false;
		}

		public virtual StringMatch getMatchedPatternInMessage()
		{
			return matchedPatternInMessage;
		}
	}
}
