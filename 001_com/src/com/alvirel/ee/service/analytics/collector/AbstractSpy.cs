/*
 * Static helpers that write JSON text into a StringBuilder. They quote and escape strings, write
 * numbers bare when their text looks numeric, write booleans and nulls as literals, and build
 * arrays of strings. appendNullable picks the path for a value. The number path and the array path
 * both fall back on the string escaper. appendArrayElement decides whether a separator is needed
 * by looking only at the last character already written.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.util;

using System;
using System.Collections.Generic;
using System.Text;

using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;
using System.Xml.Serialization;
using com.alvirel.ee.service.analytics.workspace;

namespace com.alvirel.ee.service.analytics.collector
{
	public abstract class AbstractSpy
	{
		/// <summary>
		/// Writes the ",\n" separator before the next element unless the last character is '{' or
		/// '['. A builder of two characters or fewer gets nothing. Only the very last character is
		/// checked, so a builder ending in "{\n" does get a comma. A builder ending in `"a":1` also
		/// gets ",\n".
		/// </summary>
		internal static void appendArrayElement(StringBuilder sb)
	    {
		    int len = sb.Length;
		    if (len > 2 && sb[len - 1] != '{' && sb[len - 1] != '[')
		    {
			    sb.Append(",\n");
		    }
		}

		/// <summary>
		/// Escapes the whole string as one quoted value. A null string passes an end of 0 and
		/// reaches the null branch.
		/// </summary>
		internal static void escapeAndAppendNullable(StringBuilder sb, string charSequence)
	    {
		    escapeAndAppendNullable(sb, charSequence, 0, charSequence == null ? 0 : charSequence.Length);
		}

		internal static void escapeAndAppendNullable(StringBuilder sb, string charSequence, int startInclusive, int endExclusive)
	    {
		    escapeAndAppendNullable(sb, charSequence, startInclusive, endExclusive, null);
		}

		internal static void escapeAndAppendNullable(StringBuilder sb, string charSequence, int startInclusive, int endExclusive, string suffix)
	    {

			// Null input and an empty range both write the bare literal null. An empty string is
			// therefore emitted as null rather than as "".
			if(charSequence == null || startInclusive == endExclusive)
			{
				sb.Append("null");
				return;
			}

			sb.Append("\"");
		    // Each character in the range from startInclusive up to endExclusive is escaped one at
		    // a time. An index outside the string throws from the indexer.
		    for (int i = startInclusive ; i < endExclusive ; i++)
		    {
			    char charX = charSequence[i];
			    escapeAndAppendCharacter(sb, charX);
			}

		    // The suffix is escaped the same way and sits inside the same closing quote, so it
		    // becomes part of this value rather than a second string.
		    if (suffix != null)
		    {
			    int suffixLength = suffix.Length;
			    for (int i = 0 ; i < suffixLength ; i++)
			    {
				    char charX = suffix[i];
				    escapeAndAppendCharacter(sb, charX);
			    }
		    }

		    sb.Append("\"");
		}
		private static void escapeAndAppendCharacter(StringBuilder sb, char charX)
	    {
		    switch (charX)
		    {
			    case '\b':
				    sb.Append("\\b");
				    break;
			    case '\n':
				    sb.Append("\\n");
				    break;
			    case '\t':
				    sb.Append("\\t");
				    break;
			    case '\f':
				    sb.Append("\\f");
				    break;
			    case '\r':
				    sb.Append("\\r");
				    break;
					case '"':
				    sb.Append("\\\"");
				    break;

			    case '\\':
				    sb.Append("\\\\");
				    break;

			    case '/':
				    sb.Append("\\/");
				    break;

			    //handle control characters and all those in between.
				case '\u0000':
				    sb.Append("\\u0000");
				    break;
			    case '\u0001':
				    sb.Append("\\u0001");
				    break;
			    case '\u0002':
				    sb.Append("\\u0002");
				    break;
			    case '\u0003':
				    sb.Append("\\u0003");
				    break;
			    case '\u0004':
				    sb.Append("\\u0004");
				    break;
			    case '\u0005':
				    sb.Append("\\u0005");
				    break;
			    case '\u0006':
				    sb.Append("\\u0006");
				    break;
			    case '\u0007':
				    sb.Append("\\u0007");
				    break;
			    //control characters \b \t \n \f \r are skipped
			    case '\u000B':
				    sb.Append("\\u000B");
				    break;

			    case '\u000E':
				    sb.Append("\\u000E");
				    break;
			    case '\u000F':
				    sb.Append("\\u000F");
				    break;
			    case '\u0010':
				    sb.Append("\\u0010");
				    break;
			    case '\u0011':
				    sb.Append("\\u0011");
				    break;
			    case '\u0012':
				    sb.Append("\\u0012");
				    break;
			    case '\u0013':
				    sb.Append("\\u0013");
				    break;
			    case '\u0014':
				    sb.Append("\\u0014");
				    break;
			    case '\u0015':
				    sb.Append("\\u0015");
				    break;
			    case '\u0016':
				    sb.Append("\\u0016");
				    break;
			    case '\u0017':
				    sb.Append("\\u0017");
				    break;
			    case '\u0018':
				    sb.Append("\\u0018");
				    break;
			    case '\u0019':
				    sb.Append("\\u0019");
				    break;
			    case '\u001A':
				    sb.Append("\\u001A");
				    break;
			    case '\u001B':
				    sb.Append("\\u001B");
				    break;
			    case '\u001C':
				    sb.Append("\\u001C");
				    break;
			    case '\u001D':
				    sb.Append("\\u001D");
				    break;
			    case '\u001E':
				    sb.Append("\\u001E");
				    break;
			    case '\u001F':
				    sb.Append("\\u001F");
				    break;

			    default:
				    sb.Append(charX);
				    break;
		    }
		}

		/// <summary>
		/// Writes the range as a bare JSON number when it passes two checks, and as a quoted string
		/// otherwise. A quick scan first allows only digits plus at most one '-', one '.' and one
		/// e/E. Text that survives the scan must then pass NumberMatcher.isDouble. For example,
		/// "12.5" is written as 12.5. "1.2.3" stops at the second dot and is written in quotes. An
		/// empty range falls through to null.
		/// </summary>
		internal static void numberEscapeAndAppendNullable(StringBuilder sb, string value, int startInclusive, int endExclusive)
	    {
		    int count_dashes = 0;
		    int count_dots = 0;
		    int count_Es = 0;
		    bool acceptableValue = (startInclusive < endExclusive);
		    // The scan stops early once any count reaches 2 or a character other than a digit,
		    // '-', '.' or e/E turns acceptableValue false.
		    for (int i = startInclusive; i < endExclusive && count_dashes < 2 && count_dots < 2 && count_Es < 2 && acceptableValue ; i++)
		    {
			    char valueChar = value[i];
				switch (valueChar)
			    {
				    case '-': count_dashes++;
					    break;
				    case '.': count_dots++;
					    break;
				    case 'E':
				    case 'e': count_Es++;
					    break;
				    default: acceptableValue = Char.IsDigit(valueChar);
						break;
			    }
			}

			// The counts are checked again because the loop can end on the very character that
			// pushed a count to 2.
			acceptableValue = (acceptableValue && count_dashes < 2 && count_dots < 2 && count_Es < 2);

			string valueString = null;

			if(acceptableValue)
			{
				// A substring is only allocated for text that passed the scan.
				valueString = value.Substring(startInclusive, endExclusive - startInclusive);
				acceptableValue = com.alvirel.ee.service.analytics.common.NumberMatcher.isDouble(valueString);
				if (acceptableValue)
				{
					sb.Append(valueString);
					return;
				}
			}

			// Rejected text is still emitted, as an escaped quoted string over the same range.
			escapeAndAppendNullable(sb, value, startInclusive, endExclusive);
	    }

		/// <summary>
		/// Appends an object to StringBuffer </summary>
		/// <param name="sb"> StringBuffer </param>
		/// <param name="optObject"> Object 
		/// @return StringBuffer </param>
		internal static StringBuilder appendNullable(StringBuilder sb, object optObject)
	   {
		   // Numbers are tested before booleans and strings. Any other object is written as its
		   // quoted ToString() text, so only numbers, booleans and null ever appear unquoted.
		   if (optObject == null)
		   {
			   sb.Append("null");
		   }
		   else if (ReflectionUtilityCommon.isNumber(optObject))
		   {
			   //@@ASSERT: number if serialized as decimal doesn't include + signs but only as part of exponent,
			   // but if serialized as string the + and anything else in HEX and decimal still counts.
			   string stringValue = StringOperations.numberToInvariantString(optObject);
			   // A formatted number that fails the numeric checks is still written, but as a
			   // quoted string.
			   numberEscapeAndAppendNullable(sb, stringValue, 0, stringValue.Length);
		   }
		   else if (optObject is Nullable<bool>)
		   {
			   // A boxed plain bool also matches the Nullable<bool> test, so a literal false
			   // passed by a caller lands here.
			   sb.Append(((bool)optObject) == true ? "true" : "false");
		   }
		   else if (optObject is string)
		   {
				string optionalString = (string)optObject;
				escapeAndAppendNullable(sb, optionalString);
		   }
		   else
		   {
			    escapeAndAppendNullable(sb, optObject.ToString());
		   }
		   return sb;
		}

		/// <summary>
		/// Converts a series of string to a valid Json array within a StringBuffer </summary>
		/// <param name="sb"> </param>
		/// <param name="optionalStrings"> 
		/// @return StringBuffer </param>
		internal static StringBuilder append(StringBuilder sb, IEnumerator<string> optionalStrings)
	   {
			// A null enumerator writes null instead of an empty array.
			if (optionalStrings == null)
			{
				sb.Append("null");
			}
			else
			{
				sb.Append('[');
				int count = 0;
				while (optionalStrings.MoveNext())
				{
					string c = optionalStrings.Current;
					// Null items are skipped without a separator, so commas appear only between
					// items actually written. For example, "a", null, "b" yields ["a","b"].
					if (c != null)
					{
						if (count > 0)
						{
							sb.Append(',');
						}

						// Each string is quoted and escaped through appendNullable. The enumerator
						// is consumed and not reset.
						appendNullable(sb, c);
						count++;
					}
				}

				sb.Append(']');
			}
			return sb;
		}
	}
}
