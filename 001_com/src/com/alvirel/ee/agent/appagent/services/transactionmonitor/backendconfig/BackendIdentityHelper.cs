/*
 * Turns a controller backend identity option into an agent-side object that derives a backend name
 * from a runtime string. createAgentBackendIdentityOption reads the option's naming options and
 * picks one of four strategies: the whole string, selected path segments, regular expression
 * groups, or a chain of getters invoked through reflection. Each strategy reads the option's
 * naming actions once in its constructor and applies them in identifyBackEnd. The remaining
 * interface members pass straight through to the wrapped option.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.stringop;
using System;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig
{
	using ILogger = AlviRel.Log.ILogger;
	using UriOperations = com.alvirel.ee.agent.appagent.services.transactionmonitor.http.util.UriOperations;
	using ReflectionUtility = com.alvirel.ee.agent.util.reflect.ReflectionUtility;
	using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;
	using BackendIdentityOption = alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BackendIdentityOption;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using StringRegexOperations = com.alvirel.ee.util.stringop.StringRegexOperations;

	public class BackendIdentityHelper
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.backendid.Helper");

		public static AgentBackendIdentityOption createAgentBackendIdentityOption(BackendIdentityOption option)
		{
			// Stays null when no recognised naming option is set to true.
			AgentBackendIdentityOption agentOption = null;

			// Option names are matched case-sensitively and values ignoring case. When several
			// options are true, the last one in the array wins, because each match overwrites
			// agentOption.
			foreach (NameValuePair nameValuePair in option.getNamingOptions())
			{
				if (nameValuePair.getName().Equals("use-entire-string") && StringOperations.eqIgnoresCase(nameValuePair.getValue(), "true"))
				{
					agentOption = new CompleteStringIdentityOption(option);
				}
				else if (nameValuePair.getName().Equals("use-segments") && StringOperations.eqIgnoresCase(nameValuePair.getValue(), "true"))
				{
					agentOption = new SegmentIdentityOption(option);
				}
				else if (nameValuePair.getName().Equals("use-regexp") && StringOperations.eqIgnoresCase(nameValuePair.getValue(), "true"))
				{
					agentOption = new RegexIdentityOption(option);
				}
				else if (nameValuePair.getName().Equals("use-getter-chain") && StringOperations.eqIgnoresCase(nameValuePair.getValue(), "true"))
				{
					agentOption = new GetterChainIdentityOption(option);
				}
			}

			return agentOption;
		}

		public interface AgentBackendIdentityOption
		{
			bool isEnabled();

			string identifyBackEnd(string runtimeValue);

			string getName();

			string getMergeDelim();

			NameValuePair[] getNamingActions();

			NameValuePair[] getNamingOptions();
		}

		/// <summary>
		/// Names a backend by joining chosen capture groups of a regular expression with the merge
		/// delimiter.
		/// </summary>
		public class RegexIdentityOption : AgentBackendIdentityOption
		{
			/// <summary>
			/// Group numbers from the comma-separated regexp-groups action, in the order they
			/// appear in the output.
			/// </summary>
			private int[] regexGroups;
			internal StringRegexOperations.Pattern regex;
			internal BackendIdentityOption option;
			public const string DEFAULT_MERGE_DELIM = "-";

			public virtual string getMergeDelim()
			{
				return mergeDelim;
			}

			private string mergeDelim = "-";

			public RegexIdentityOption(BackendIdentityOption inputOption)
			{
				this.option = inputOption;
				// Actions are read in order, so a repeated action name keeps its last value;
				// without a merge-delimiter action the default hyphen stays.
				foreach (NameValuePair action in option.getNamingActions())
				{
					if (action.getName().Equals("regexp"))
					{
						regex = StringRegexOperations.Pattern.compile(action.getValue());
					}

					if (action.getName().Equals("regexp-groups"))
					{
						regexGroups = StringOperations.parseCommaSeparatedStringAsIntArray(action.getValue());
					}

					if (action.getName().Equals("merge-delimiter"))
					{
						mergeDelim = action.getValue();
					}
				}
			}

			public virtual string getName()
			{
				return option.getName();
			}

			public virtual NameValuePair[] getNamingActions()
			{
				return option.getNamingActions();
			}

			public virtual NameValuePair[] getNamingOptions()
			{
				return option.getNamingOptions();
			}

			public virtual bool isEnabled()
			{
				return option.isEnabled();
			}

			public virtual StringRegexOperations.Pattern getRegex()
			{
				return regex;
			}

			public virtual int[] getRegexGroups()
			{
				return regexGroups;
			}

			public virtual string identifyBackEnd(string runtimeValue)
			{
				// The result is null when either the pattern or the group numbers are missing, or
				// when the value does not match. For example, with groups 2,1, group 1 capturing
				// db, group 2 capturing host and the default delimiter, the result is host-db.
				if (regex != null && regexGroups != null)
				{
					StringRegexOperations.Matcher matcher = regex.matcher(runtimeValue);
					if (matcher.matches())
					{
						StringBuilder buf = new StringBuilder();
						for (int i = 0; i < regexGroups.Length; i++)
						{
							buf.Append(matcher.group(regexGroups[i]));
							if (i < regexGroups.Length - 1)
							{
								buf.Append(mergeDelim);
							}
						}
						return buf.ToString();
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Uses the runtime value unchanged as the backend name.
		/// </summary>
		private class CompleteStringIdentityOption : AgentBackendIdentityOption
		{
			internal BackendIdentityOption option;
			public const string DEFAULT_MERGE_DELIM = "-";

			public virtual string getName()
			{
				return option.getName();
			}

			public virtual string getMergeDelim()
			{
				return "-";
			}

			public CompleteStringIdentityOption(BackendIdentityOption inputOption)
			{
				this.option = inputOption;
			}

			public virtual string identifyBackEnd(string runtimeValue)
			{
				return runtimeValue;
			}

			public virtual NameValuePair[] getNamingActions()
			{
				return option.getNamingActions();
			}

			public virtual NameValuePair[] getNamingOptions()
			{
				return option.getNamingOptions();
			}

			public virtual bool isEnabled()
			{
				return option.isEnabled();
			}
		}

		/// <summary>
		/// Names a backend from delimiter-separated segments of the runtime value: the first N, the
		/// last N, listed segment numbers, or the whole value when no segment type is set.
		/// </summary>
		private class SegmentIdentityOption : AgentBackendIdentityOption
		{
			internal BackendIdentityOption option;
			public const string DEFAULT_MERGE_DELIM = "-";
			internal bool findFirstN;
			internal bool findLastN;
			internal bool findSegmentNumbers;
			/// <summary>
			/// Set only when processSegment finishes without an exception; while it is false,
			/// identifyBackEnd returns null.
			/// </summary>
			internal bool initiailized;
			internal bool multiple;
			internal int[] identifiedSegmentNumbers;
			internal string mergeDelimiter = "-";
			/// <summary>
			/// Segment count used by first-n and last-n; it stays -1 until a segment-count action
			/// sets it.
			/// </summary>
			internal int cSegments = -1;
			internal char splitDelimiter = '/';
			internal char segmentNumberDelimiter = ',';
			internal string segmentNumbers = "";
			/// <summary>
			/// Used when segment-numbers has no comma; -1 means no usable number.
			/// </summary>
			internal int oneSegmentNumber = -1;

			public SegmentIdentityOption(BackendIdentityOption inputOption)
			{
				this.option = inputOption;
				processSegment();
			}

			public virtual string getName()
			{
				return option.getName();
			}

			public virtual string getMergeDelim()
			{
				return mergeDelimiter;
			}

			public virtual NameValuePair[] getNamingActions()
			{
				return option.getNamingActions();
			}

			public virtual NameValuePair[] getNamingOptions()
			{
				return option.getNamingOptions();
			}

			public virtual bool isEnabled()
			{
				return option.isEnabled();
			}

			public virtual string identifyBackEnd(string runtimeValue)
			{
				// The default hyphen is replaced by the split delimiter, so with default settings
				// the segments are rejoined with '/' as they were in the input. Any other merge
				// delimiter is used as given.
				string mergeDelimString = mergeDelimiter.Equals("-") ? System.Convert.ToString(splitDelimiter) : mergeDelimiter;
				if (!initiailized)
				{
					return null;
				}
				// Segment types are checked in a fixed order, so if the actions set both first-n
				// and last-n, first-n wins.
				if (findFirstN)
				{
					return getFirstNSegmentName(runtimeValue, cSegments, splitDelimiter, mergeDelimString);
				}
				else if (findLastN)
				{
					return getLastNSegmentName(runtimeValue, cSegments, splitDelimiter, mergeDelimString);
				}
				else if (findSegmentNumbers)
				{
					// A list of at least two numbers goes through getSpecificSegmentName.
					// Otherwise the single parsed number is used, and -1 gives no name.
					if (identifiedSegmentNumbers != null && identifiedSegmentNumbers.Length > 1)
					{
						return getSpecificSegmentName(runtimeValue, identifiedSegmentNumbers, splitDelimiter, mergeDelimString);
					}
					else
					{
						if (oneSegmentNumber == -1)
						{
							return null;
						}
						return UriOperations.getSegment(runtimeValue, oneSegmentNumber, splitDelimiter);
					}
				}
				else
				{
					return runtimeValue;
				}
			}

			private void processSegment()
			{
				// Any exception here is traced and leaves initiailized false, so identifyBackEnd
				// returns null for this option.
				try
				{
					foreach (NameValuePair action in option.getNamingActions())
					{
						if (action.getName().Equals("segment-type") && action.getValue().Equals("first-n"))
						{
							findFirstN = true;
						}
						if (action.getName().Equals("segment-type") && action.getValue().Equals("last-n"))
						{
							findLastN = true;
						}
						if (action.getName().Equals("segment-type") && action.getValue().Equals("custom"))
						{
							findSegmentNumbers = true;
						}
						if (action.getName().Equals("segment-count"))
						{
							cSegments = StringOperations.safeParseInteger(action.getValue());
						}
						if (action.getName().Equals("split-delimiter") && StringOperations.isNotEmpty(action.getValue()))
						{
							char[] splitChar = action.getValue().ToCharArray();
							// Only the first character of the split-delimiter value is used.
							splitDelimiter = splitChar[0];
						}
						if (action.getName().Equals("merge-delimiter") && StringOperations.isNotEmpty(action.getValue()))
						{
							mergeDelimiter = action.getValue();
						}
						if (action.getName().Equals("segment-numbers"))
						{
							segmentNumbers = action.getValue();
							char[] chars = segmentNumbers.ToCharArray();
							// A comma anywhere in the value switches to list parsing. For example,
							// 1,3 becomes the numbers 1 and 3, while 2 sets oneSegmentNumber to 2.
							foreach (char ch in chars)
							{
								if (ch == segmentNumberDelimiter)
								{
									multiple = true;
									break;
								}
							}

							if (multiple)
							{
								identifiedSegmentNumbers = StringOperations.parseCommaSeparatedStringAsIntArray(segmentNumbers, System.Convert.ToString(segmentNumberDelimiter));
							}
							else
							{
								oneSegmentNumber = StringOperations.safeParseInteger(segmentNumbers, -1);
							}
						}
					}
					initiailized = true;
					if (logger.IsDebugEnabled)
					{
						logger.Debug($" After process segments {getName()} split delimiter {splitDelimiter} merge delimiter {mergeDelimiter} identified segment numbers {CollectionHelper.intArrayToString(identifiedSegmentNumbers)} one segment {oneSegmentNumber} cSegments {cSegments} find first N {findFirstN} find last N {findLastN} find segments numbers {findSegmentNumbers} segment numbers {segmentNumbers} multiple segments {multiple}");
					}
				}
				catch (Exception e)
				{
					// In case there are issues with the configuration we do not want this to stall the agent.
					logger.Trace($" User Error: The match condition has a property which has not been selected in naming, or the delimiter was not found. Going to skip the rule{e.Message}");
				}
			}

			/// <summary>
			/// Joins the first N segments with the merge delimiter, stopping early if there are
			/// fewer. If the split yields nothing or the result is empty, the input is returned as
			/// it is.
			/// </summary>
			private static string getFirstNSegmentName(string inputString, int noOfSegments, char segmentDelimiter, string mergeDelimiter)
			{
				string[] segments = StringRegexOperations.Split(inputString, StringRegexOperations.Pattern.quote(System.Convert.ToString(segmentDelimiter)));

				if (segments.Length == 0)
				{
					return inputString;
				}
				// If we know that it starts with "/", which also in our special char,
				// we want to return n more segment,
				// otherwise user will get "//" after first segment
				if (segments[0].Length == 0)
				{
					// Example: if the split gives '', 'a', 'b', 'c' and N is 2, the count becomes
					// 3 and the result with '/' is /a/b.
					noOfSegments++;
				}
				StringBuilder buf = new StringBuilder(segments[0]);
				for (int i = 1; i < noOfSegments && i < segments.Length; i++)
				{
					buf.Append(mergeDelimiter);
					buf.Append(segments[i]);
				}
				if (buf.Length == 0)
				{
					return inputString;
				}
				return buf.ToString();
			}

			/// <summary>
			/// Takes the last N segments, each preceded by the merge delimiter, so the result
			/// starts with that delimiter. With fewer than N segments it keeps the first segment
			/// bare and adds the rest. Trailing delimiters in the input are carried over as
			/// trailing merge delimiters.
			/// </summary>
			private static string getLastNSegmentName(string inputString, int noOfSegments, char segmentDelimiter, string mergeDelimiter)
			{
				int startPosition;

				StringBuilder buf = new StringBuilder();
				string[] segments = StringRegexOperations.Split(inputString, StringRegexOperations.Pattern.quote(System.Convert.ToString(segmentDelimiter)));
				if (segments.Length == 0)
				{
					return inputString;
				}

				if (segments.Length < noOfSegments)
				{
					buf.Append(segments[0]);
					startPosition = 1;
				}
				else
				{
					// Example: segments 'a', 'b', 'c' with N of 2 start at index 1 and give /b/c
					// when '/' is the merge delimiter.
					startPosition = segments.Length - noOfSegments;
				}
				for (int i = startPosition; i < segments.Length; i++)
				{
					buf.Append(mergeDelimiter);
					buf.Append(segments[i]);
				}
				for (int i = inputString.Length - 1; i > -1 && inputString[i] == segmentDelimiter; i--)
				{
					buf.Append(mergeDelimiter);
				}
				if (buf.Length == 0)
				{
					return inputString;
				}
				return buf.ToString();
			}
			/// <summary>
			/// Joins the listed segments in list order with the merge delimiter and skips null
			/// segments. It stops at the first number not below the split's segment count, and an
			/// empty result falls back to the whole input.
			/// </summary>
			private static string getSpecificSegmentName(string inputString, int[] identifiedSegNums, char splitDelimiter, string mergeDelimiter)
			{
				StringBuilder buf = new StringBuilder();
				bool firstTime = true;
				string[] segments = StringRegexOperations.Split(inputString, StringRegexOperations.Pattern.quote(System.Convert.ToString(splitDelimiter)));

				for (int i = 0; i < identifiedSegNums.Length; i++)
				{
					int segmentNumber = identifiedSegNums[i];
					string specificSegmentName = UriOperations.getSegment(inputString, segmentNumber, splitDelimiter);

					if (segmentNumber >= segments.Length)
					{
						break;
					}

					if (specificSegmentName != null)
					{
						if (firstTime)
						{
							buf.Append(specificSegmentName);
							firstTime = false;
						}
						else
						{
							buf.Append(mergeDelimiter);
							buf.Append(specificSegmentName);
						}
					}
				}
				if (buf.Length == 0)
				{
					return inputString;
				}
				return buf.ToString();
			}
		}

		/// <summary>
		/// Names a backend by running the getter-chain action's chain of getters on the runtime
		/// value through reflection and converting the result to a string.
		/// </summary>
		public class GetterChainIdentityOption : AgentBackendIdentityOption
		{
			internal BackendIdentityOption option;
			private string getterChain;
			public const string DEFAULT_MERGE_DELIM = "-";

			public GetterChainIdentityOption(BackendIdentityOption inputOption)
			{
				this.option = inputOption;
				// Only the first getter-chain action is used. Without one the constructor throws
				// ArgumentException, which createAgentBackendIdentityOption does not catch.
				foreach (NameValuePair action in option.getNamingActions())
				{
					if (action.getName().Equals("getter-chain"))
					{
						getterChain = action.getValue();
						break;
					}
				}
				if (getterChain == null)
				{
					throw new System.ArgumentException("getter chain id option does not contain the action");
				}
			}

			public virtual string getMergeDelim()
			{
				return "-";
			}

			public virtual string getName()
			{
				return option.getName();
			}

			public virtual string identifyBackEnd(string runtimeValue)
			{
				return processGetterChain(runtimeValue);
			}

			private string processGetterChain(string runtimeValue)
			{
				return System.Convert.ToString(ReflectionUtility.invokeSimpleGetterRecursiveWithString(runtimeValue, getterChain, null, true));
			}

			public virtual NameValuePair[] getNamingActions()
			{
				return option.getNamingActions();
			}

			public virtual NameValuePair[] getNamingOptions()
			{
				return option.getNamingOptions();
			}

			public virtual bool isEnabled()
			{
				return option.isEnabled();
			}
		}
	}
}
