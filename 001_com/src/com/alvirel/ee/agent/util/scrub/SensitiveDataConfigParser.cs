/*
 * Reads sensitive-data filter definitions from an XML element tree and turns each one into a
 * SensitiveDataConfig. parse finds the <sensitive-data-filters> child of the given element and
 * passes every <sensitive-data-filter> under it to parseFilter. parseFilter requires an applies-to
 * attribute, converts it to a set of types with parseAppliesTo, and pairs that set with a string
 * match and an optional compiled redaction pattern. A bad applies-to value throws
 * ArgumentException, which escapes parse and discards every filter from that call.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using com.alvirel.ee.agent.util.xml;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.util.scrub
{
	public class SensitiveDataConfigParser
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.SensitiveDataConfigParser");

		/// <summary>
		/// These are the element and attribute names looked up in the XML and the accepted
		/// applies-to tokens; tokens are compared after lowercasing, so these constants must stay
		/// lowercase.
		/// </summary>
		private const string SENSITIVE_DATA_FILTERS = "sensitive-data-filters";
		private const string SENSITIVE_DATA_FILTER = "sensitive-data-filter";
		private const string APPLIES_TO = "applies-to";
		private const string SYSTEM_PROPERTIES = "system-properties";
		private const string ENVIRONMENT_VARIABLES = "environment-variables";
		private const string JMX_MBEANS = "jmx-mbeans";
		private const string DATA_COLLECTORS = "data-collectors";
		private const string HTTP_HEADERS = "http-headers";
		private const string HTTP_COOKIES = "http-cookies";

		public static IList<SensitiveDataConfig> parse(Element topElement)
		{
			// Missing input is not an error: a null element or an absent filters element both
			// yield an empty list, and the second case is logged as scrubbing being disabled.
			List<SensitiveDataConfig> retVal = new List<SensitiveDataConfig>();
			if (topElement == null)
			{
				return retVal;
			}
			Element filtersElement = XMLParseUtility.getFirstDirectChildUnderWithName(topElement, SENSITIVE_DATA_FILTERS);
			if (filtersElement == null)
			{
				logger.Info("No <sensitive-data-filters> element present, data scrubbing disabled.");
				return retVal;
			}
			// Only direct children named sensitive-data-filter are used, in document order, and an
			// exception from parseFilter is not caught here.
			foreach (Element filterElement in XMLParseUtility.getListOfDirectSiblingsUnderWithName(filtersElement, SENSITIVE_DATA_FILTER))
			{
				retVal.Add(parseFilter(filterElement));
			}
			return retVal;
		}

		protected internal static SensitiveDataConfig parseFilter(Element filterElement)
		{
			string appliesToStr = filterElement.getAttribute(APPLIES_TO);
			// An empty or absent applies-to aborts the whole parse rather than skipping just this
			// filter.
			if (StringOperations.isEmpty(appliesToStr))
			{
				throw new ArgumentException("<sensitive-data-filter> tag must have \"" + APPLIES_TO + "\" attribute");
			}
			ADHashSet<SensitiveDataConfig.Type> appliesTo = parseAppliesTo(appliesToStr);
			

			StringMatch stringMatch = AgentXMLParseUtility.parseStringMatch(filterElement);
			StringRegexOperations.Pattern redactionRegex = null;
			string redactionString = AgentXMLParseUtility.parseRedactionRegex(filterElement);
			// A redaction pattern that fails to compile is only logged, and the filter is still
			// returned with a null pattern but keeps its string match.
			if (redactionString != null)
			{
				try
				{
					redactionRegex = StringRegexOperations.Pattern.compile(redactionString);
				}
				catch (Exception e)
				{
					logger.Warn(e, $"Cannot use redaction pattern {redactionString} to redact data collectors");
				}
			}
			return new SensitiveDataConfig(appliesTo, stringMatch, redactionRegex);
		}

		/// <summary>
		/// Takes a comma-separated list of SensitiveData types (or literal "<b>data-collectors</b>") and
		/// finds their associated enum value in Type. If it finds "data-collectors", it adds HTTP_HEADERS
		/// and HTTP_COOKIES.
		/// </summary>
		/// <param name="appliesTo">The comma-separated list of applies-to</param>
		/// <returns>all types associated with applies-to</returns>
		/// <exception cref="ArgumentException">If an unknown applies-to string is present</exception>
		protected internal static ADHashSet<SensitiveDataConfig.Type> parseAppliesTo(string appliesTo)
		{
			ADHashSet<SensitiveDataConfig.Type> retVal = new ADHashSet<SensitiveDataConfig.Type>();
			foreach (string token in StringRegexOperations.Split(appliesTo, ","))
			{
				// Tokens are lowercased before matching, so "Data-Collectors,JMX-MBEANS" yields
				// HTTP_HEADERS, HTTP_COOKIES and JMX_MBEANS; this method does no trimming of its
				// own.
				string lowerCaseToken = token.ToLower();
				if (lowerCaseToken.Equals(SYSTEM_PROPERTIES))
				{
					retVal.add(SensitiveDataConfig.Type.SYSTEM_PROPERTIES);
				}
				else if (lowerCaseToken.Equals(ENVIRONMENT_VARIABLES))
				{
					retVal.add(SensitiveDataConfig.Type.ENVIRONMENT_VARIABLES);
				}
				else if (lowerCaseToken.Equals(JMX_MBEANS))
				{
					retVal.add(SensitiveDataConfig.Type.JMX_MBEANS);
				}
				else if (lowerCaseToken.Equals(DATA_COLLECTORS))
				{
					retVal.add(SensitiveDataConfig.Type.HTTP_HEADERS);
					retVal.add(SensitiveDataConfig.Type.HTTP_COOKIES);
				}
				else if (lowerCaseToken.Equals(HTTP_HEADERS))
				{
					retVal.add(SensitiveDataConfig.Type.HTTP_HEADERS);
				}
				else if (lowerCaseToken.Equals(HTTP_COOKIES))
				{
					retVal.add(SensitiveDataConfig.Type.HTTP_COOKIES);
				}
				else
				{
					// The message shows the lowercased token, not the text as written.
					throw new ArgumentException("Illegal " + APPLIES_TO + " value: '" + lowerCaseToken + "'");
				}
			}
			return retVal;
		}
	}
}
