/*
 * Masks sensitive values in key/value maps, system property arguments with the -D prefix, URLs and
 * URIs with their query strings, and error messages, replacing what matches with a fixed mask
 * string. Filters come from two sources: XML sections parsed by parseAndSetFiltersFromXml into
 * dataFilters, urlFilters and messageFilters, and node-property filters read from a
 * SensitiveDataConfiguration fetched lazily from the injector. Most scrub entry points first call
 * createIfNullSensitiveDataConfiguration and then setNodePropertyFiltersConfig, so the
 * node-property lists are current before the two sources are combined for that call. URL work
 * starts in getMatchingUrlFilters and then runs segment masking and query-parameter masking for
 * each matching filter in order. Message filters live in one map keyed by error type, and
 * node-property message filters are merged into that same map.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.nullable;
using com.alvirel.ee.util.stringop;
using com.alvirel.org.w3c.dom;
using AlviRel.Log;
using static com.alvirel.ee.agent.util.scrub.SensitiveDataConfig;
using static com.alvirel.ee.util.collections.CollectionHelper;
using static com.alvirel.ee.util.nullable.NullableTypeUtil;
using static com.alvirel.ee.util.stringop.StringOperations;
using static com.alvirel.ee.util.stringop.StringRegexOperations;
using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;

namespace com.alvirel.ee.agent.util.scrub
{
	public class SensitiveDataScrubber : ISensitiveDataScrubber
		{
			/// <summary>
			/// Mask written in place of every redacted value, URL segment, query parameter value or
			/// message match.
			/// </summary>
			public const string SENSITIVE_PROPERTY_VALUE = "*****";
			private static readonly ILogger logger = new LazyLogger("com.alvirel.SensitiveDataScrubber");
			private const string SYSTEM_PROPERTY_PREFIX = "-D";
			/// <summary>
			/// A split limit of 2 keeps a value that itself contains "=" as one token, so "-Da=b=c"
			/// splits into "a" and "b=c".
			/// </summary>
			private const int KV_STRING_SPLIT_LIMIT = 2;
			private const int KV_STRING_SPLIT_TOKENS_LENGTH = 2;
			/// <summary>
			/// Format for the informational message logged after each XML section is parsed: {0} is
			/// the filter count and {1} the section tag.
			/// </summary>
			private const string PARSE_ERROR = "Parsed {0} filters from {1} section";
			private const string EQUALS_REGEX = "=";
			private const string AND_REGEX = "&";
			/// <summary>
			/// Used with ordinal IndexOf and StartsWith, so the question mark is matched literally.
			/// </summary>
			private const string QUESTION_REGEX = "?";
			/// <summary>
			/// Filters from the XML section; setDataFilters replaces this list as a whole rather
			/// than merging into it.
			/// </summary>
			private IList<SensitiveDataConfig> dataFilters = emptySerializableList<SensitiveDataConfig>();
			private IList<SensitiveURLConfig> urlFilters = emptySerializableList<SensitiveURLConfig>();
			/// <summary>
			/// Filters from both XML and node properties accumulate here per error type;
			/// setMessageFilters only adds entries and nothing in this class removes them.
			/// </summary>
			private ADConcurrentHashMap<ErrorType, ADHashSet<SensitiveMessageConfig>> messageFilters = new ADConcurrentHashMap<ErrorType, ADHashSet<SensitiveMessageConfig>>();

			// Lists storing filters from NodeProperties
			private volatile IList<SensitiveDataConfig> nodePropertyDataFilters = emptySerializableList<SensitiveDataConfig>();
			/// <summary>
			/// Volatile because setNodePropertyFiltersConfig swaps these references on any
			/// scrubbing call, possibly from several threads.
			/// </summary>
			private volatile IList<SensitiveURLConfig> nodePropertyUrlFilters = emptySerializableList<SensitiveURLConfig>();
			private volatile IList<SensitiveMessageConfig> nodePropertyMessageFilters = emptySerializableList<SensitiveMessageConfig>();

			// Reference for obtaining sensitive data scrubber filters from ControllerSettings
			private SensitiveDataConfiguration sensitiveDataConfiguration;


			public SensitiveDataScrubber()
			{
			}


			/// <summary>
			/// Changes dataMap in place: each non-null value whose key matches an applicable filter
			/// is replaced with its scrubbed form.
			/// </summary>
			public virtual void scrubDataMap(ADMap<string, string> dataMap, SensitiveDataConfig.Type? dataType)
			{
				if (dataMap == null)
				{
					return;
				}

				// Iterates over a copy of the keys so that put can change the map during the loop.
				foreach (string key in new ADHashSet<string>(dataMap.Keys))
				{
					string value = dataMap.get(key);
					// If value is null, then we obviously don't want to scrub.
					if (value != null)
					{
						string scrubbedValue = getScrubbedDataValue(key, value, dataType);
						// Only changed values are written back, so untouched entries are not
						// rewritten.
						if (!value.Equals(scrubbedValue))
						{
							dataMap.put(key, scrubbedValue);
						}
					}
				}
			}

			/// <summary>
			/// The first filter that applies to dataType and matches the lowercased key decides the
			/// result, with XML filters checked before node-property filters. For example, key
			/// "Password" becomes "password"; a matching filter with no redaction pattern returns
			/// "*****", while one with a pattern masks only the matched parts of the value.
			/// </summary>
			public virtual string getScrubbedDataValue(string key, string value, SensitiveDataConfig.Type? dataType)
			{
				if (key == null)
				{
					//We've got no key. Consider it as data Not to be redacted.
					return value;
				}

				createIfNullSensitiveDataConfiguration();
				setNodePropertyFiltersConfig();

				List<SensitiveDataConfig> allDataFilters = new List<SensitiveDataConfig>();
				allDataFilters.AddRange(dataFilters);
				allDataFilters.AddRange(nodePropertyDataFilters);
				foreach (var filter in allDataFilters)
				{
					if (filter.getAppliesTo().contains(getNonNullableValue(dataType)))
					{
						// Matching uses the lowercased key, so a filter written with upper-case
						// letters may never match.
						string lowerCaseKey = key.ToLower();
						StringMatch filterMatcher = filter.getStringMatch();
						if (filterMatcher.matchString(lowerCaseKey))
						{
							string scrubbedValue;
							// Without a redaction pattern the whole value is replaced, not just
							// part of it.
							if (filter.getRedactionPattern() == null)
							{
								scrubbedValue = SENSITIVE_PROPERTY_VALUE;
							}
							else
							{
								scrubbedValue = redactString(value, filter.getRedactionPattern());
							}
							// Only the scrubbed value is logged, never the original.
							logger.Debug($"Filtering data with key = [{key}], scrubbed value = [{scrubbedValue}]");
							return scrubbedValue;
						}
					}
				}

				// No matched filters, so responding with the original data unchanged.
				return value;
			}

			/// <summary>
			/// Rewrites the array in place. Each filter that applies to system properties makes a
			/// full pass, so later filters see the output of earlier ones. For example,
			/// "-Ddb.password=secret" becomes "-Ddb.password=*****" when a filter matches
			/// "db.password", while entries without "-D" stay as they are.
			/// </summary>
			public virtual void scrubSystemProperties(string[] dataArray)
			{
				if (dataArray == null || dataArray.Length == 0)
				{
					logger.Debug("Properties array empty, nothing to scrub");
					return;
				}

				createIfNullSensitiveDataConfiguration();
				setNodePropertyFiltersConfig();

				List<SensitiveDataConfig> allDataFilters = new List<SensitiveDataConfig>();
				allDataFilters.AddRange(dataFilters);
				allDataFilters.AddRange(nodePropertyDataFilters);
				foreach (var filter in allDataFilters)
				{
					if (filter.getAppliesTo().contains(SensitiveDataConfig.Type.SYSTEM_PROPERTIES))
					{
						for (int i = 0; i < dataArray.Length; i++)
						{
							dataArray[i] = getScrubbedPrefixKVString(dataArray[i], SYSTEM_PROPERTY_PREFIX, EQUALS_REGEX, filter);
						}
					}
				}
			}

			public virtual string scrubURL(string url)
			{
				// Filters chosen by url are applied to url itself, with segment numbering starting
				// at the first path part.
				return scrubUrlOrUri(getMatchingUrlFilters(url), url, true);
			}

			public virtual string scrubURI(string url, string uri)
			{
				// Filters are chosen by the full url but applied to uri; false shifts segment
				// numbering as described in scrubSegments.
				return scrubUrlOrUri(getMatchingUrlFilters(url), uri, false);
			}

			/// <summary>
			/// Returns null when url is null or no filters exist at all, and an empty list when
			/// filters exist but none match; callers treat both the same way.
			/// </summary>
			public virtual IList<SensitiveURLConfig> getMatchingUrlFilters(string url)
			{
				if (url == null)
				{
					logger.Debug("Input url is null, no redaction will be done.");
					return null;
				}
				createIfNullSensitiveDataConfiguration();
				setNodePropertyFiltersConfig();

				List<SensitiveURLConfig> allUrlFilters = new List<SensitiveURLConfig>();
				allUrlFilters.AddRange(urlFilters);
				allUrlFilters.AddRange(nodePropertyUrlFilters);
				if (allUrlFilters.Count == 0)
				{
					logger.Trace("There are no url filters, no redaction will be done.");
					return null;
				}
				IList<SensitiveURLConfig> lst = new List<SensitiveURLConfig>();
				// now get the correct filter
				foreach (var each in allUrlFilters)
				{
					// Matching runs against the url exactly as passed, with no lowercasing.
					if (each.getUrlMatchFilter().matchString(url))
					{
						lst.Add(each);
					}
				}

				return lst;
			}

			/// <summary>
			/// Each matching filter runs on the output of the previous one, so masks from earlier
			/// filters carry forward.
			/// </summary>
			private string scrubUrlOrUri(IList<SensitiveURLConfig> filters, string str, bool complete)
			{
				if (filters == null || filters.Count == 0)
				{
					return str;
				}
				if (str == null || str.Length == 0)
				{
					logger.Debug("The url/uri is null/empty, returning it.");
					return str;
				}

				// Found the right filter, now go ahead and filter the url
				foreach (var each in filters)
				{
					string delimiter = each.getDelimiter();
					// A string made up only of the delimiter, such as "/", has no segments to mask
					// for this filter.
					if (str.Equals(delimiter))
					{
						logger.Debug("The url/uri is equal to delimiter for this matched filter, so checking next filter..");
						continue;
					}

					string retString = str;
					ADHashSet<int?> segmentSet = each.getSegments();
					if (segmentSet.Count != 0)
					{
						retString = scrubSegments(str, delimiter, segmentSet, complete);
					}
					string secondRetString = retString;
					Pattern queryParamPattern = each.getQueryParamPattern();
					if (queryParamPattern != null)
					{
						secondRetString = scrubQueryParams(retString, queryParamPattern);
					}
					str = secondRetString;
				}

				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Scrubbed URL/URI: Scrubbed output was [{str}]");
				}
				return str;
			}

			private string scrubSegments(string str, string delimiter, ADHashSet<int?> segmentSet, bool complete)
			{
				StringBuilder newUrl = new StringBuilder();
				int additionalChars = 0;
				if (str.StartsWith(delimiter))
				{
					newUrl.Append(delimiter);
					additionalChars = delimiter.Length;
				}
				else if (str.StartsWith("https://"))
				{
					newUrl.Append("https://");
					additionalChars = "https://".Length;
				}
				else if (str.StartsWith("http://"))
				{
					newUrl.Append("http://");
					additionalChars = "http://".Length;
				}

				/* First get the list of segments */
				string quotedRegex = Pattern.quote(delimiter);
				// Quoting makes the delimiter literal, so a delimiter such as "." or "|" is not
				// read as a regex.
				string[] segments = Split(str.Substring(additionalChars), quotedRegex);
				if (segments.Length == 0)
				{
					logger.Debug("url/uri does not contain any delimiter.");
					return str;
				}

				// If uri passed, then minus one from here onwards, so appropriate segment is filtered
				int oneChar = complete ? 0 : 1;


				// Either 'append' or 'append-and-mask' any part of the URL based on whether the specific segment is set to be filtered or not.
				for (int i = 0; i < segments.Length; i++)
				{
					if (segmentSet.contains(i + 1 + oneChar)) {
						newUrl.Append(SENSITIVE_PROPERTY_VALUE);
					} else {
						newUrl.Append(segments[i]);
					}

					// Don't append delimiter if its the last segment, the str.EndsWith block will take care of that.
					if (i < segments.Length - 1)
					{
						newUrl.Append(delimiter);
					}
				}


				// Add that last delimiter back
				if (str.EndsWith(delimiter))
				{
					newUrl.Append(delimiter);
				}
				return newUrl.ToString();
			}

			public virtual string[] getOriginalOrScrubbedParamValues(string url, string name, string[] values)
			{
				// Filters are chosen by url, and the check then works on the parameter name alone.
				return getOriginalOrScrubbedParamValues(getMatchingUrlFilters(url), name, values);
			}

			/// <summary>
			/// The first filter whose query pattern matches name returns a new array of masks with
			/// the same length. The input array is never modified, and unmatched names get the same
			/// array back.
			/// </summary>
			private string[] getOriginalOrScrubbedParamValues(IList<SensitiveURLConfig> filters, string name, string[] values)
			{
				if (name == null || values == null || values.Length == 0)
				{
					return values;
				}

				if (filters == null || filters.Count == 0)
				{
					return values;
				}

				foreach (var each in filters)
				{
					Pattern pattern = each.getQueryParamPattern();
					if (pattern != null && pattern.matcher(name).matches())
					{
						string[] scrubbedValues = new string[values.Length];

						for (int i = 0; i < values.Length; i++)
						{
							scrubbedValues[i] = SENSITIVE_PROPERTY_VALUE;
						}
						return scrubbedValues;
					}
				}
					 // None matched. Returning the original value unchanged.
				return values;
			}

			/// <summary>
			/// Passing true means the query string is looked for after the first "?" anywhere in
			/// the input.
			/// </summary>
			public virtual string scrubQueryParams(string scrubbedURL, Pattern queryParamPattern)
			{
				return scrubQueryParams(scrubbedURL, queryParamPattern, SENSITIVE_PROPERTY_VALUE, true);
			}

			/// <summary>
			/// The query string may arrive with or without a leading "?". With false, one without
			/// it is parsed from position 0, so "user=bob&amp;token=abc" with a pattern matching
			/// "token" becomes "user=bob&amp;token=*****".
			/// </summary>
			public virtual string scrubQueryParamsWithoutUrl(string url, string queryString)
			{
				if (queryString == null || queryString.Length == 0)
				{
					logger.Debug("The QueryString is null/empty, returning it.");
					return queryString;
				}
				IList<SensitiveURLConfig> filters = getMatchingUrlFilters(url);
				if (filters == null || filters.Count == 0)
				{
					return queryString;
				}
				// Found the right filter, now go ahead and filter the url
				foreach (var each in filters)
				{
					Pattern queryParamPattern = each.getQueryParamPattern();
					if (queryParamPattern != null)
					{
						queryString = scrubQueryParams(queryString, queryParamPattern, SENSITIVE_PROPERTY_VALUE, false);
					}
				}
				return queryString;
			}

			/// <summary>
			/// Everything up to and including "?" is copied unchanged, and then each "&amp;" part
			/// is rebuilt. A part with "=" whose name matches the pattern becomes name=value; a
			/// null pattern masks every part that has a value; parts without "=" are kept as they
			/// are. For example, "/p?a=1&amp;pw=x" with a pattern matching "pw" gives
			/// "/p?a=1&amp;pw=*****".
			/// </summary>
			public virtual string scrubQueryParams(string scrubbedURL, Pattern queryParamPattern, string value, bool complete)
			{
				// Check to see if the queryParam is present.
				int queryParamIndex = complete ? scrubbedURL.IndexOf(QUESTION_REGEX, StringComparison.Ordinal) : (scrubbedURL.StartsWith(QUESTION_REGEX, StringComparison.Ordinal) ? 0 : -1);
				// A "?" as the last character means there is nothing after it to scrub.
				if ((complete && queryParamIndex == -1) || queryParamIndex == scrubbedURL.Length - 1)
				{
					// No query parameters
					return scrubbedURL;
				}

				// Now parse the query parameters and scrub.
				StringBuilder scrubbedQueryParams = new StringBuilder(scrubbedURL.Substring(0, queryParamIndex + 1));
				string[] queryParams = Split(scrubbedURL.Substring(queryParamIndex + 1), AND_REGEX);
				int size = queryParams.Length;
				for (int i = 0; i < size; i++)
				{
					if (i > 0)
					{
						scrubbedQueryParams.Append(AND_REGEX);
					}
					string keyValue = queryParams[i];
					// Because the split has no limit, "k=a=b" still gives more than one token and
					// is rebuilt as "k=" plus the mask.
					string[] tokens = Split(keyValue, EQUALS_REGEX);
					if (tokens.Length > 1)
					{
						if (queryParamPattern == null || queryParamPattern.matcher(tokens[0]).matches())
						{
							scrubbedQueryParams.Append(tokens[0]).Append(EQUALS_REGEX).Append(value);
						}
						else
						{
							scrubbedQueryParams.Append(keyValue);
						}
					}
					else
					{
						scrubbedQueryParams.Append(keyValue);
					}
				}

				return scrubbedQueryParams.ToString();
			}

			/// <summary>
			/// Each section is applied right after it is parsed, so if a later section throws
			/// ArgumentException, the filters from earlier sections stay in effect.
			/// </summary>
			public virtual void parseAndSetFiltersFromXml(Element rootNode)
			{
				try
				{
					IList<SensitiveDataConfig> parsedConfig = SensitiveDataConfigParser.parse(rootNode);
					setDataFilters(parsedConfig);
					logger.Info(string.Format(PARSE_ERROR, parsedConfig.Count, "<sensitive-data-filters>"));

					IList<SensitiveURLConfig> parsedURLConfig = SensitiveURLConfigParser.parse(rootNode);
					setUrlFilters(parsedURLConfig);
					logger.Info(string.Format(PARSE_ERROR, parsedURLConfig.Count, "<sensitive-url-filters>"));
					
					IList<SensitiveMessageConfig> parsedMessageConfig = SensitiveMessageConfigParser.parse(rootNode);
					setMessageFilters(parsedMessageConfig);
					logger.Info(string.Format(PARSE_ERROR, parsedMessageConfig.Count, "<sensitive-message-filters>"));
				}
				catch (System.ArgumentException e)
				{
					logger.Warn(e, "Failed to parse sensitive data filters");
				}
			}

			/// <summary>
			/// A null list is ignored and the previous filters stay; otherwise the list reference
			/// is stored as given.
			/// </summary>
			public virtual void setDataFilters(IList<SensitiveDataConfig> dataFilters)
			{
				if (dataFilters != null)
				{
					this.dataFilters = dataFilters;
				}
			}

			public virtual void setUrlFilters(IList<SensitiveURLConfig> urlFilters)
			{
				if (urlFilters != null)
				{
					this.urlFilters = urlFilters;
				}
			}

			/// <summary>
			/// Adds each config to the set for its message type, creating the set on first use;
			/// existing entries are kept.
			/// </summary>
			public virtual void setMessageFilters(IList<SensitiveMessageConfig> messageFilters)
			{
				 if (messageFilters != null)
				 {
					 foreach (SensitiveMessageConfig messageConfig in messageFilters)
					 {
						 ADHashSet<SensitiveMessageConfig> hashSetOfFilters = this.messageFilters.get(messageConfig.getMessageType());
						 if (hashSetOfFilters == null)
						 {
							 hashSetOfFilters = new ADHashSet<SensitiveMessageConfig>();
							 hashSetOfFilters.add(messageConfig);
							 this.messageFilters.put(messageConfig.getMessageType(), hashSetOfFilters);
						 }
						 else
						 {
							 hashSetOfFilters.add(messageConfig);
						 }
					 }
				 }
			}

			/// <summary>
			/// Returns the original object when no filter matches; otherwise wraps it so redaction
			/// is applied through the wrapper, choosing the throwable wrapper for
			/// IThrowableErrorObject instances.
			/// </summary>
			public virtual IErrorObject maskErrorObjectIfSensitive(IErrorObject errorObject)
			{
				// Node-property filters are not refreshed on this path, so it uses whatever
				// messageFilters holds at the moment.
				ADHashSet<SensitiveMessageConfig> sensitiveMessageConfigs = getFiltersForObject(errorObject);
				if (sensitiveMessageConfigs == null || sensitiveMessageConfigs.Count == 0)
				{
					return errorObject;
				}
				else
				{
					if (errorObject is IThrowableErrorObject)
					{
						return new RedactedThrowableErrorObjectWrapper(errorObject, sensitiveMessageConfigs);
					}
					else
					{
						return new RedactedMessageErrorObjectWrapper(errorObject, sensitiveMessageConfigs);
					}
				}
			}

			/*
			 * Given an error object it returns the filters which should be applied.
			 */
			public virtual ADHashSet<SensitiveMessageConfig> getFiltersForObject(IErrorObject errorObject)
			{
				// A filter is kept when its match pattern matches either the detail or the
				// summary. The result is an empty set, never null, when nothing matches or the
				// type has no filters.
				ErrorType errorType = getNonNullableValue(errorObject.getType());
				//Get filters for error type
				ADHashSet<SensitiveMessageConfig> filtersPerType = messageFilters.get(errorType);
				ADHashSet<SensitiveMessageConfig> setOfValidFilters = new ADHashSet<SensitiveMessageConfig>();
				if (filtersPerType != null)
				{
					string eventDetail = errorObject.getEventDetail();
					string eventSummary = errorObject.getEventSummary();
					foreach (SensitiveMessageConfig filter in filtersPerType)
					{
						// first check if either the eventDetail or eventSummary match the filter-match pattern
						if (filter.getStringMatchForMessageFilter().matchString(eventDetail) || filter.getStringMatchForMessageFilter().matchString(eventSummary))
						{
							setOfValidFilters.add(filter);
						}
					}
				}
				return setOfValidFilters;
			}

			/// <summary>
			/// Filters for each listed type run in turn, and each runs on the message already
			/// scrubbed by the previous one. A null types list or an empty message is returned
			/// unchanged.
			/// </summary>
			public virtual string scrubMessage(string message, IList<ErrorType> types)
			{
				if (types == null || isEmpty(message))
				{
					//No message to scrub
					logger.Debug("Message or types is empty, nothing to scrub");
					return message;
				}

				// The refresh comes first so that node-property message filters are merged into
				// messageFilters before the lookup.
				createIfNullSensitiveDataConfiguration();
				setNodePropertyFiltersConfig();

				foreach (ErrorType errorType in types)
				{
					ADHashSet<SensitiveMessageConfig> messageConfigs = messageFilters.get(errorType);
					if (messageConfigs != null)
					{
						message = scrubMessageUsingMessageFilters(message, messageConfigs);
					}
				}
				return message;
			}

			private string scrubMessageUsingMessageFilters(string message, ADHashSet<SensitiveMessageConfig> allMessageFilters)
			{
				foreach (SensitiveMessageConfig sensitiveMessageConfig in allMessageFilters)
				{
					StringMatch messageMatch = sensitiveMessageConfig.getStringMatchForMessageFilter();
					if (messageMatch.matchString(message))
					{
						Pattern redactionRegex = sensitiveMessageConfig.getRedactionRegex();
						if (redactionRegex != null)
						{
							// The message is padded with a space on each side before the redaction
							// regex runs, and the returned message keeps that padding, which later
							// filters also see.
							message = redactionRegex.matcher(" " + message + " ").replaceAll(SENSITIVE_PROPERTY_VALUE);
						}
						else
						{
							// no redaction-regex; check the match-regex
							string regex = messageMatch.getMatchPattern();
							// With no redaction regex, every span matched by the filter's own
							// match pattern is masked.
							message = StringRegexOperations.replaceAll(message, regex, SENSITIVE_PROPERTY_VALUE);
						}
					}
				}

				return message;
			}

			private string redactString(string s, Pattern redactPattern)
			{
				// Replaces every match of the pattern, not only the first.
				return redactPattern.matcher(s).replaceAll(SENSITIVE_PROPERTY_VALUE);
			}

			/// <summary>
			/// Handles only entries shaped as prefix, key, "=" and value; anything else comes back
			/// unchanged. "-Dflag" gives one token and is kept, while "-Dapi.key=a=b" gives key
			/// "api.key", which is masked when the filter matches it.
			/// </summary>
			private string getScrubbedPrefixKVString(string kv, string prefix, string delimiter, SensitiveDataConfig filter)
			{
				if (kv == null)
				{
					return kv;
				}

				if (!kv.StartsWith(prefix))
				{
					return kv;
				}


				string[] tokens = Split(kv.Substring(prefix.Length), delimiter, KV_STRING_SPLIT_LIMIT);
				if (tokens.Length != KV_STRING_SPLIT_TOKENS_LENGTH)
				{
					return kv;
				}

				string key = tokens[0];
				string lowerCaseKey = null;
				if (key != null)
				{
					lowerCaseKey = key.ToLower();
				}

				if (filter.getStringMatch().matchString(lowerCaseKey))
				{
					logger.Debug($"Filtering data with key = [{key}]");
					// The result is rebuilt with EQUALS_REGEX, whatever delimiter was passed in.
					return prefix + key + EQUALS_REGEX + SENSITIVE_PROPERTY_VALUE;
				}
				return kv;
			}


			/// <summary>
			/// While the injector returns null this is retried on every call, because the field
			/// stays null.
			/// </summary>
			private void createIfNullSensitiveDataConfiguration()
			{
				if (sensitiveDataConfiguration == null)
				{
					//get the SensitiveDataConfiguration from the injector
					ServiceComponent injector = LifeCycleManager.getInjector();
					if (injector != null)
					{
						sensitiveDataConfiguration = injector.sensitiveDataConfiguration();
					}
				}
			}

			/*
			 * Sets the filters for KV from the SensitiveDataConfiguration received from Controller Settings via command.
			 *
			 * As its difficult to communicate "when" the controller settings have been updated to the scrubber,
			 * this method is always called to set the correct filters for all contexts (kv, url, message) before
			 * carrying out further scrubbing.
			 *
			 * If the configurations cannot be obtained from SensitiveDataConfiguration, either because that component could not be
			 * instantiated, or methods returned null, the previous filters are retained.
			 */
			private void setNodePropertyFiltersConfig()
			{
				if (sensitiveDataConfiguration != null)
				{

					// Uses reference comparison, so only a newly supplied list object replaces the
					// current one; a null from the configuration keeps the previous list.
					if (sensitiveDataConfiguration.getNodePropertyDataFilters() != null && nodePropertyDataFilters != sensitiveDataConfiguration.getNodePropertyDataFilters())
					{
						nodePropertyDataFilters = sensitiveDataConfiguration.getNodePropertyDataFilters();
					}

					if (sensitiveDataConfiguration.getNodePropertyUrlFilters() != null && nodePropertyUrlFilters != sensitiveDataConfiguration.getNodePropertyUrlFilters())
					{
						nodePropertyUrlFilters = sensitiveDataConfiguration.getNodePropertyUrlFilters();
					}

					if (sensitiveDataConfiguration.getNodePropertyMessageFilters() != null && nodePropertyMessageFilters != sensitiveDataConfiguration.getNodePropertyMessageFilters())
					{
						nodePropertyMessageFilters = sensitiveDataConfiguration.getNodePropertyMessageFilters();
						// Merges into messageFilters rather than replacing; node-property message
						// filters from earlier lists stay in the map.
						setMessageFilters(nodePropertyMessageFilters);
					}
				}
			}
		}
}
