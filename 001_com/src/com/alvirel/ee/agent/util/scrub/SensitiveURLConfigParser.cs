/*
 * Reads the sensitive-url-filters section of an XML configuration into a list of
 * SensitiveURLConfig objects, one per valid sensitive-url-filter child. parseFilter reads each
 * filter's attributes, fills defaults, requires a segment list or a query-parameter pattern, and
 * builds the config. Helpers turn the comma-separated segment and parameter lists into an integer
 * set and an anchored regex. A filter that throws ArgumentException or FormatException is logged
 * and skipped, so the others are still kept. The remaining filters are sorted by match-type
 * priority.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.alvirel.org.w3c.dom;
using AlviRel.Log;
using com.alvirel.ee.util.xml;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.agent.util.scrub
{
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using ADHashSet = com.alvirel.ee.util.csspecific.collections.ADHashSet<int?>;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using StringRegexOperations = com.alvirel.ee.util.stringop.StringRegexOperations;
    using XMLParseUtility = com.alvirel.ee.util.xml.XMLParseUtility;

	public class SensitiveURLConfigParser
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG." + typeof(SensitiveURLConfigParser).Name);

		private static readonly SensitiveURLStringMatchComparator COMPARATOR = new SensitiveURLStringMatchComparator();

		private const string SENSITIVE_URL_FILTERS = "sensitive-url-filters";
		private const string SENSITIVE_URL_FILTER = "sensitive-url-filter";
		private const string DELIMITER = "delimiter";
		private const string DEFAULT_DELIMITER = "/";
		private const string SEGMENT = "segment";
		private const string URL_MATCH_FILTER = "match-filter";
		private const string URL_MATCH_PATTERN = "match-pattern";
		private const string QUERY_PARAMETER = "query-parameter";
		private const string PARAM_PATTERN = "param-pattern";

		public static IList<SensitiveURLConfig> parse(Element topElement)
		{
			IList<SensitiveURLConfig> config = new List<SensitiveURLConfig>();

			// A null element and a missing section both give an empty list, never null.
			if (topElement == null)
			{
				return config;
			}

			Element sensitiveURLFiltersElement = XMLParseUtility.getFirstDirectChildUnderWithName(topElement, SENSITIVE_URL_FILTERS);
			if (sensitiveURLFiltersElement == null)
			{
				logger.Info("No <" + SENSITIVE_URL_FILTERS + "> element present, url scrubbing disabled.");
				return config;
			}

			foreach (Element filterElement in XMLParseUtility.getListOfDirectSiblingsUnderWithName(sensitiveURLFiltersElement, SENSITIVE_URL_FILTER))
			{
				try
				{
					config.Add(parseFilter(filterElement));
				}
				catch (System.ArgumentException ae)
				{
					logger.Warn(ae, "Failed to parse sensitive url filter");
				}
				catch (System.FormatException fe)
				{
					logger.Warn(fe, "Failed to parse sensitive url filter");
				}
			}

			// Sorting puts narrower match types such as EQUALS ahead of broader ones such as
			// NOT_EMPTY, following the comparator's priorities.
			CollectionHelper.sort(config, COMPARATOR);

			return config;
		}

		private static SensitiveURLConfig parseFilter(Element filterElement)
		{
			/**
			 * segment attribute is optional
			 */
			ADHashSet segments = parseSegments(filterElement.getAttribute(SEGMENT));

			String delimiter = filterElement.getAttribute(DELIMITER);
			if (StringOperations.isEmpty(delimiter))
			{
				delimiter = DEFAULT_DELIMITER;
			}

			String urlMatchFilter = filterElement.getAttribute(URL_MATCH_FILTER);
			if (StringOperations.isEmpty(urlMatchFilter))
			{
				// With no match-filter attribute the filter defaults to NOT_EMPTY, which needs no
				// pattern.
				urlMatchFilter = "NOT_EMPTY";
			}

			String urlMatchPattern = filterElement.getAttribute(URL_MATCH_PATTERN);
			// Every match type other than NOT_EMPTY requires a pattern; for NOT_EMPTY any given
			// pattern is replaced with an empty string below.
			if (urlMatchFilter.equalsIgnoreCaseFail("NOT_EMPTY") == false && StringOperations.isEmpty(urlMatchPattern))
			{
				throw new System.ArgumentException("<" + SENSITIVE_URL_FILTER + "> tag must have \"" + URL_MATCH_PATTERN + "\" attribute");
			}

			if (urlMatchFilter.equalsIgnoreCaseFail("NOT_EMPTY"))
			{
				urlMatchPattern = "";
			}

			String queryParamPattern = filterElement.getAttribute(PARAM_PATTERN);
			if (StringOperations.isEmpty(queryParamPattern))
			{
				// param-pattern takes precedence, and the query-parameter list is converted only
				// when no explicit pattern is set.
				queryParamPattern = convertQueryParamsListToRegex(filterElement.getAttribute(QUERY_PARAMETER));
			}

			// A filter must redact something: at least one segment index or a parameter pattern,
			// otherwise it is rejected.
			if (segments.isEmpty() && StringOperations.isEmpty(queryParamPattern))
			{
				throw new System.ArgumentException("<" + SENSITIVE_URL_FILTER + "> tag must have non-empty \"" + SEGMENT + "\" attribute or \"" + PARAM_PATTERN + "\" attribute");
			}

			// From here on an absent parameter pattern is always null, never an empty string.
			if (StringOperations.isEmpty(queryParamPattern))
			{
				logger.Warn("Detected empty/unset <" + PARAM_PATTERN + "> tag, this filter will not redact query params");
				queryParamPattern = null;
			}

			return new SensitiveURLConfig(segments, delimiter, urlMatchFilter, urlMatchPattern, queryParamPattern);
		}

		/// <summary>
		/// Takes a string that is assumed to be a comma-separated list of query parameter names and generates a regex with an or group of names </summary>
		/// <param name="queryParams"> Comma-separated list of query parameter names </param>
		/// <returns> regex string </returns>
		private static String convertQueryParamsListToRegex(String queryParams)
		{
			if (StringOperations.isEmpty(queryParams))
			{
				return null;
			}

			// Whitespace around commas is dropped, so " user , pass " gives "user" and "pass", and
			// the result is "^user|pass$"; empty entries are skipped.
			String[] queryParamString = StringRegexOperations.Split(queryParams.Trim(), "\\s*,\\s*");

			StringBuilder queryParamPattern = new StringBuilder("^");
			foreach (String queryParam in queryParamString)
			{
				if (StringOperations.isEmpty(queryParam) == false)
				{
					queryParamPattern.Append(queryParam);
					queryParamPattern.Append('|');
				}
			}
			// Removes the separator the loop leaves at the end; if every entry was empty the
			// builder holds only "^", nothing is removed, and the result is "^$".
			int last = queryParamPattern.Length;
			if (queryParamPattern[last - 1] == '|')
			{
				queryParamPattern.Remove(last - 1, 1);
			}
			queryParamPattern.Append("$");
			return queryParamPattern.ToString();
		}

		private static ADHashSet parseSegments(String segmentString)
		{
			if (StringOperations.isEmpty(segmentString))
			{
				// Without a segment attribute an empty set is returned, so the filter then needs a
				// parameter pattern.
				return CollectionHelper.emptySerializableSet<int?>();
			}

			ADHashSet adSet = new ADHashSet();
			// Each entry is parsed as Int32, so "1, 3, 1" yields {1, 3}, and duplicates collapse
			// in the set.
			String[] segments = StringRegexOperations.Split(segmentString.Trim(), "\\s*,\\s*");
			foreach (String segment in segments)
			{
				if (StringOperations.isEmpty(segment) == false)
				{
					// A non-numeric entry throws FormatException, which the parse loop logs
					// and skips.
					adSet.add(Convert.ToInt32(segment));
				}
			}
			return adSet;
		}
	}

}
