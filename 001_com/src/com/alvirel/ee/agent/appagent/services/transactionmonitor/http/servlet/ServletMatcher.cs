/*
 * Decides whether one servlet request satisfies one servlet match rule, and supplies the name
 * suffix for a request that a rule has already matched. matchServlet first drops requests whose
 * URI the URI naming scheme filters out. It then runs a fixed chain of criterion checks: class
 * name, servlet name, URI, HTTP method, host, port, parameters, cookies and headers. Each check
 * returns false to reject the request. A check that is configured and passes also sets a shared
 * flag, so a rule with no criteria at all never matches. When the rule needs a POST parameter or
 * payload-based split, the result is DEFERRED and naming moves to payload identification.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.stringop;
using AlviRel.Log;
using static com.alvirel.ee.util.collections.CollectionHelper;
using System;
using System.Collections;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet
{

	public class ServletMatcher : IMatchPointRuleMatcher, IMatchPointNameResolver
	{
		/// <summary>
		/// Debug and trace flags are cached in static fields shared by every instance, and
		/// matchServlet refreshes them on each call.
		/// </summary>
		private static readonly ILogger logger = new LazyLogger("com.alvirel.ServletMatcher");
		private static bool isDebug = logger.IsDebugEnabled;
		private static bool isTrace = logger.IsTraceEnabled;

		/// <summary>
		/// Used only to filter out URIs before any rule criterion is evaluated.
		/// </summary>
		private readonly URINamingScheme uriNamingScheme;

		/// <summary>
		/// Used only by getNameForMatchingPayload to derive a name suffix from the rule properties.
		/// </summary>
		private readonly URIPrefixNamingScheme uriPrefixNamingScheme;

		/// <summary>
		/// May be null, in which case the split-detection methods fill it lazily from
		/// TransactionMonitoringService.
		/// </summary>
		private ITransactionMonitor txMonitor;

        /// <summary>
        /// Builds both naming schemes from the same monitor.
        /// </summary>
        public ServletMatcher(ITransactionMonitor txMonitor)
		{
			this.txMonitor = txMonitor;
			uriNamingScheme = new URINamingScheme(txMonitor);
			uriPrefixNamingScheme = new URIPrefixNamingScheme(txMonitor);
        }

        /// <summary>
        /// Lets callers supply their own naming schemes while keeping the same monitor.
        /// </summary>
        public ServletMatcher(ITransactionMonitor txMonitor, URINamingScheme urlNamingScheme, URIPrefixNamingScheme uriPrefixNamingScheme)
        {
            this.txMonitor = txMonitor;
            this.uriNamingScheme = urlNamingScheme;
            this.uriPrefixNamingScheme = uriPrefixNamingScheme;
        }


        /// <summary>
        /// Casts the generic payload and rule to their servlet types, so any other payload or rule
        /// type throws InvalidCastException before matching starts.
        /// </summary>
        public virtual TransactionMatchType? matchPayLoad(IMatchPointPayload payLoad, IMatchPointRule matchRule, string initialName, bool isExcludeRule)
		{
			ServletRequest servletRequest = (ServletRequest) payLoad;
			ServletMatchRule servletRule = (ServletMatchRule) matchRule;
			return matchServlet(servletRequest, servletRule, initialName);
		}

		/// <summary>
		/// Returns NO_MATCH on the first failing criterion and also on any exception, MATCH when at
		/// least one configured criterion passed and no split is needed, and DEFERRED when naming
		/// must wait for payload identification.
		/// </summary>
		public virtual TransactionMatchType? matchServlet(ServletRequest servletRequest, ServletMatchRule servletMatchRule, string initialName)
		{

			isDebug = logger.IsDebugEnabled;
			isTrace = logger.IsTraceEnabled;

			// Mutable flag passed by reference to every criterion check; it becomes true only when
			// some configured criterion actually matched.
			ADBoolean match = new ADBoolean(false);
			try
			{
				//match the urls to be excluded
				if (uriNamingScheme.filterContent(servletRequest.getUri()))
				{
					return TransactionMatchType.NO_MATCH;
				}

				// match the classname
				if (!matchClassName(servletRequest, servletMatchRule, match))
				{
					return TransactionMatchType.NO_MATCH;
				}

				// match servlet name
				if (!matchServletName(servletRequest, servletMatchRule, match))
				{
					return TransactionMatchType.NO_MATCH;
				}

				//Match the rest of the URIS
				if (!matchURI(servletRequest, servletMatchRule, match))
				{
					return TransactionMatchType.NO_MATCH;
				}

				// Match method type like POST, GET
				if (!matchHTTPMethod(servletRequest, servletMatchRule, match))
				{
					return TransactionMatchType.NO_MATCH;
				}

				//Match host
				if (!matchHostName(servletRequest, servletMatchRule, match))
				{
					return TransactionMatchType.NO_MATCH;
				}

				//Match port
				if (!matchPort(servletRequest, servletMatchRule, match))
				{
					return TransactionMatchType.NO_MATCH;
				}

				//Match Parameters
				if (!matchParameters(servletRequest, servletMatchRule, match))
				{
					return TransactionMatchType.NO_MATCH;
				}

				//Match cookies
				if (!matchCookies(servletRequest, servletMatchRule, match))
				{
					return TransactionMatchType.NO_MATCH;
				}


				//Match Http Headers
				if (!matchHeaders(servletRequest, servletMatchRule, match))
				{
					return TransactionMatchType.NO_MATCH;
				}

				// Reached only when no check rejected the request; if the rule configured none of
				// the criteria, the flag is still false and the request is rejected here.
				if (match.get() != true)
				{
					return TransactionMatchType.NO_MATCH;
				}

				// if get parameter split config is specified, we should defer naming the bt to payload identification
				bool getParameterSplitConfigSpecified = determineIfGetParameterSplitSpecified(servletRequest, servletMatchRule);

                // also if any of the advanced split configurations, such as XML binding, Xpath and Method configurations are specified we
                // should defer naming the bt to payload identification
                bool isPayloadIdentificationNeeded = determineIfPayloadIdentificationNeeded(servletMatchRule);

                // Either condition defers naming; the request kind then selects which deferral
                // entry point records the rule and initial name.
                if (getParameterSplitConfigSpecified || isPayloadIdentificationNeeded)
				{
					if (servletRequest.isTransientBTRequest())
					{
						ServletTransactionAcceptor.deferTransactionIdentificationForTransientBT(txMonitor, servletMatchRule, initialName, getParameterSplitConfigSpecified, servletRequest);
					}
					else if (servletRequest.isLiveModeBTRequest())
					{
						ServletTransactionAcceptor.deferTransactionIdentificationForLiveModeBT(txMonitor, servletMatchRule, initialName, getParameterSplitConfigSpecified, servletRequest);
					}
					else
					{
						ServletTransactionAcceptor.deferTransactionIdentification(txMonitor, servletMatchRule, initialName, getParameterSplitConfigSpecified);
					}

					// This message is emitted without checking isDebug, unlike the detail lines
					// below.
					logger.Debug($"Transaction identification is deferred for rule {servletMatchRule}, initialName {initialName}");

					if (isDebug)
					{

						if (servletMatchRule.getXmlJavaBindingConfig() != null)
						{
							logger.Debug($"setting up rule for evaluation later - java bindings {servletMatchRule.getXmlJavaBindingConfig()}");
						}
						if (servletMatchRule.getXpathExpressionConfig() != null)
						{
							logger.Debug($"setting up rule for evaluation later - XPath {arrayToString(servletMatchRule.getXpathExpressionConfig())}");
						}

						if (servletMatchRule.getMethodSplitConfig() != null)
						{
							logger.Debug($"setting up rule for evaluation later - method split config {servletMatchRule.getMethodSplitConfig()}");
						}
					}

					return TransactionMatchType.DEFERRED;
				}
			}
			catch (Exception t)
			{
				if (isDebug)
				{
					logger.Debug(t, "Error in matching servlet rule");
				}
				return TransactionMatchType.NO_MATCH;
			}
			// By this point the flag was already checked true above, so this line yields MATCH.
			return match.get() ? TransactionMatchType.MATCH : TransactionMatchType.NO_MATCH;
		}


		/// <summary>
		/// A rule without a class name passes without setting the flag; a matching class name also
		/// registers the class as a servlet mapping with the snapshot service.
		/// </summary>
		private bool matchClassName(ServletRequest servletRequest, ServletMatchRule servletMatchRule, ADBoolean match)
		{
			if (servletMatchRule.getClassName() != null)
			{
				if (!servletMatchRule.getClassName().matchString(servletRequest.getClassName()))
				{
					if (isTrace)
					{
						logger.Trace($"Class name{servletMatchRule.getClassName()} does not match {servletRequest.getClassName()}");
					}
					return false;
				}
				else
				{
					match.set(true);
					if (isTrace)
					{
						logger.Trace($"Matches Class Name -{servletRequest.getClassName()}");
					}
					// Takes the snapshot service from the monitor returned by
					// TransactionMonitoringService, not from the txMonitor field.
					TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(servletRequest.getClassName(), CallType.SERVLET, "Servlet - " + servletRequest.getServletName());
				}
			}
			return true;
		}

		/// <summary>
		/// Same pattern as the class-name check: absent criterion passes silently, mismatch
		/// rejects, match sets the flag.
		/// </summary>
		private bool matchServletName(ServletRequest servletRequest, ServletMatchRule servletMatchRule, ADBoolean match)
		{
			if (servletMatchRule.getServletName() != null)
			{
				if (isDebug)
				{
					logger.Debug($"Matching servlet  Name ->{servletMatchRule.getServletName().getMatchPattern()}with {servletRequest.getServletName()}");
				}
				if (!servletMatchRule.getServletName().matchString(servletRequest.getServletName()))
				{
					if (isDebug)
					{
						logger.Debug($"Does not Match servlet  Name ->{servletMatchRule.getServletName().getMatchPattern()}");
					}
					return false;
				}
				else
				{
					match.set(true);
					if (isDebug)
					{
						logger.Debug($"Matches Servlet Name -{servletRequest.getServletName()}");
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Matches the request URI against the rule pattern; the earlier exclusion filter has
		/// already run on the same URI.
		/// </summary>
		private bool matchURI(ServletRequest servletRequest, ServletMatchRule servletMatchRule, ADBoolean match)
		{
			if (servletMatchRule.getUri() != null)
			{
				if (isDebug)
				{
					logger.Debug($"Matching URI   ->{servletMatchRule.getUri().getMatchPattern()}with {servletRequest.getUri()}");
				}
				if (!servletMatchRule.getUri().matchString(servletRequest.getUri()))
				{
					if (isDebug)
					{
						logger.Debug($"Does not Match URI   ->{servletMatchRule.getUri().getMatchPattern()}");
					}
					return false;
				}
				else
				{

					match.set(true);

					if (isDebug)
					{
						logger.Debug($"Matches URI -{servletRequest.getUri()}");
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Uppercases the request method with the English locale before comparing it to the rule's
		/// enum name, so a request method "post" equals a rule method POST.
		/// </summary>
		private bool matchHTTPMethod(ServletRequest servletRequest, ServletMatchRule servletMatchRule, ADBoolean match)
		{
			if (servletMatchRule.getHttpMethod() != null)
			{
				string method = StringOperations.toUppercaseEnglishLocale(servletRequest.getHttpMethod());
				if (!servletMatchRule.getHttpMethod().ToString().Equals(method))
				{
					if (isDebug)
					{
						logger.Debug($"Does not Match HTTP Method -{method}");
					}
					return false;
				}
				else
				{
					match.set(true);
					if (isDebug)
					{
						logger.Debug($"Matches HTTP Method -{method}");
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Host criterion: no host in the rule passes untouched, a host pattern that matches sets
		/// the flag, and any other host rejects the request.
		/// </summary>
		private bool matchHostName(ServletRequest servletRequest, ServletMatchRule servletMatchRule, ADBoolean match)
		{
			if (servletMatchRule.getHost() != null)
			{
				if (isDebug)
				{
					logger.Debug($"Matching Servlet host -{servletRequest.getHost()}-{servletMatchRule.getHost()}");
				}
				if (servletMatchRule.getHost().matchString(servletRequest.getHost()))
				{
					match.set(true);
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The numeric port is converted to text before pattern matching, so a port of 8080 is
		/// tested as the string "8080".
		/// </summary>
		private bool matchPort(ServletRequest servletRequest, ServletMatchRule servletMatchRule, ADBoolean match)
		{
			if (servletMatchRule.getPort() != null)
			{
				if (isDebug)
				{
					logger.Debug($"Matching Servlet port -{servletRequest.getPort()}-{servletMatchRule.getPort()}");
				}
				if (servletMatchRule.getPort().matchString(Convert.ToString(servletRequest.getPort())))
				{
					match.set(true);
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Every listed parameter condition must hold, and the flag is set only after all of them
		/// pass; an empty or null list passes without setting it.
		/// </summary>
		private bool matchParameters(ServletRequest servletRequest, ServletMatchRule servletMatchRule, ADBoolean match)
		{
			if (servletMatchRule.getParameters() != null && servletMatchRule.getParameters().Length != 0)
			{
				foreach (HTTPParameterMatchData parameterMatch in servletMatchRule.getParameters())
				{
					bool isAMatch = false;
					if (isDebug)
					{
						logger.Debug($"Matching Parameters - Match Type -{parameterMatch.getMatchType()}");
					}
					// The name pattern's raw pattern text is used as the literal parameter name; a
					// null result means the parameter is absent.
					string[] values = servletRequest.getParameterValues(parameterMatch.getName().getMatchPattern());

					switch (parameterMatch.getMatchType())
					{
						case ParameterMatchType.CHECK_FOR_EXISTENCE:
							// For an existence check, any non-null value array counts as present.
							if (values != null)
							{
								if (isDebug)
								{
									logger.Debug($"Matches Parameters existence- -{parameterMatch.getName()}- with {parameterMatch.getName().getMatchPattern()}");
								}
								isAMatch = true;
							}
							break;
						case ParameterMatchType.CHECK_FOR_NON_EXISTENCE:
							// Here isAMatch means the parameter was found, which makes this
							// condition fail below.
							if (values != null)
							{
								if (isDebug)
								{
									logger.Debug($"Matches Parameters non existence- -{parameterMatch.getName()}- with {parameterMatch.getName().getMatchPattern()}");
								}
								isAMatch = true;
							}
							break;
						case ParameterMatchType.COMPARE_VALUE:
							// A value comparison succeeds when any one of the request's values
							// matches the rule value.
							if (values != null)
							{
								if (matchValue(parameterMatch.getValue(), values))
								{
									if (isDebug)
									{
										logger.Debug($"Matches Parameter value compare- -{parameterMatch.getName()} - with {parameterMatch.getName().getMatchPattern()}-{parameterMatch.getValue()} = with {values}");
									}
									isAMatch = true;
								}
							}
							break;
					}
					// Non-existence fails when the parameter is present; existence and value
					// comparison fail when isAMatch stayed false.
					if ((parameterMatch.getMatchType() == ParameterMatchType.CHECK_FOR_NON_EXISTENCE) && isAMatch)
					{
						return false;
					}
					if ((parameterMatch.getMatchType() == ParameterMatchType.CHECK_FOR_EXISTENCE) || (parameterMatch.getMatchType() == ParameterMatchType.COMPARE_VALUE))
					{
						if (!isAMatch)
						{
							return false;
						}
					}
				}
				match.set(true);
			}
			return true;

		}

		/// <summary>
		/// Applies the same rules as matchParameters to request headers, except that each header
		/// yields a single value rather than an array.
		/// </summary>
		private bool matchHeaders(ServletRequest servletRequest, ServletMatchRule servletMatchRule, ADBoolean match)
		{
			if (servletMatchRule.getHeaders() != null && servletMatchRule.getHeaders().Length != 0)
			{
				foreach (HTTPParameterMatchData parameterMatch in servletMatchRule.getHeaders())
				{
					bool isAMatch = false;
					if (isDebug)
					{
						logger.Debug($"Matching Parameters - Match Type -{parameterMatch.getMatchType()}");
					}
					// As with parameters, the pattern text is used directly as the header name and
					// null means the header is missing.
					string value = servletRequest.getHeader(parameterMatch.getName().getMatchPattern());

					switch (parameterMatch.getMatchType())
					{
						case ParameterMatchType.CHECK_FOR_EXISTENCE:
							if (value != null)
							{
								if (isDebug)
								{
									logger.Debug($"Matches headers existence- -{parameterMatch.getName()}- with {parameterMatch.getName().getMatchPattern()}");
								}
								isAMatch = true;
							}
							break;
						case ParameterMatchType.CHECK_FOR_NON_EXISTENCE:
							if (value != null)
							{
								if (isDebug)
								{
									logger.Debug($"Matches headers non existence- -{parameterMatch.getName()}- with {parameterMatch.getName().getMatchPattern()}");
								}
								isAMatch = true;
							}
							break;
						case ParameterMatchType.COMPARE_VALUE:
							if (value != null)
							{
								if (matchValue(parameterMatch.getValue(), value))
								{
									if (isDebug)
									{
										logger.Debug($"Matches header value compare- -{parameterMatch.getName()} - with {parameterMatch.getName().getMatchPattern()}-{parameterMatch.getValue()} = with {value}");
									}
									isAMatch = true;
								}
							}
							break;
					}
					// A present header fails a non-existence condition, while a missing or
					// unmatched header fails the other two condition kinds.
					if ((parameterMatch.getMatchType() == ParameterMatchType.CHECK_FOR_NON_EXISTENCE) && isAMatch)
					{
						return false;
					}
					if ((parameterMatch.getMatchType() == ParameterMatchType.CHECK_FOR_EXISTENCE) || (parameterMatch.getMatchType() == ParameterMatchType.COMPARE_VALUE))
					{
						if (!isAMatch)
						{
							return false;
						}
					}
				}
				match.set(true);
			}
			return true;
		}

		/// <summary>
		/// Each cookie condition is tested against the request's cookies, stopping at the first
		/// cookie that satisfies it; all conditions must hold before the flag is set.
		/// </summary>
		public virtual bool matchCookies(ServletRequest servletRequest, ServletMatchRule servletMatchRule, ADBoolean match)
		{
			CookieMatchData[] cookieMatchData = servletMatchRule.getCookies();
			if (cookieMatchData != null && cookieMatchData.Length != 0)
			{
				IList<RequestCookie> cookies = servletRequest.getCookies();
				// When the request has no cookies, or fewer cookies than there are conditions, the
				// rule is rejected without checking any condition, whatever the condition types
				// are.
				if ((cookies != null) && (cookies.Count >= cookieMatchData.Length))
				{
					foreach (CookieMatchData matchData in cookieMatchData)
					{
						bool cookieMatched = false;
						foreach (RequestCookie cookie in cookies)
						{
							switch (matchData.getMatchType())
							{
								case ParameterMatchType.CHECK_FOR_EXISTENCE:
									// For existence and non-existence, cookieMatched means a
									// cookie whose name matches the name pattern was found.
									if (matchParameter(matchData.getName(), cookie.getName()))
									{
										cookieMatched = true;
									}
									break;
								case ParameterMatchType.CHECK_FOR_NON_EXISTENCE:
									if (matchParameter(matchData.getName(), cookie.getName()))
									{
										cookieMatched = true;
									}
									break;
								case ParameterMatchType.COMPARE_VALUE:
									// Value comparison first requires the cookie name to equal the
									// pattern text exactly, then matches the value pattern; with
									// two cookies named "a" and "b" and a rule for "b", only the
									// second is tested for its value.
									if (matchData.getName().getMatchPattern().Equals(cookie.getName()))
									{
										if (matchParameter(matchData.getValue(), cookie.getValue()))
										{
											cookieMatched = true;
										}
									}
									break;
							}
							if (cookieMatched)
							{
								break;
							}
						}
						if ((matchData.getMatchType() == ParameterMatchType.CHECK_FOR_EXISTENCE) || (matchData.getMatchType() == ParameterMatchType.COMPARE_VALUE))
						{
							if (!cookieMatched)
							{
								return false;
							}
						}
						// A non-existence condition fails as soon as any cookie name matched.
						if (matchData.getMatchType() == ParameterMatchType.CHECK_FOR_NON_EXISTENCE)
						{
							if (cookieMatched)
							{
								return false;
							}
						}
					}
				}
				else
				{
					return false;
				}
				match.set(true);
			}
			return true;
		}

		/// <summary>
		/// A null pattern never matches.
		/// </summary>
		private bool matchParameter(StringMatch match, string matchString)
		{
			if ((match != null) && (match.matchString(matchString)))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true on the first value the pattern accepts; with values ["x","y"] and a pattern
		/// accepting only "y", the loop checks "x", then returns true at "y".
		/// </summary>
		private bool matchValue(StringMatch match, string[] values)
		{
			if (match == null)
			{
				return false;
			}

			// the value is an array, check if any of these values  matches, return true if a match is found
			foreach (string value in values)
			{
				if (match.matchString(value))
				{
					if (isDebug)
					{
						logger.Debug($"Matches Value -{value}-from{StringOperations.convertToCommaSeparateString(values)}");
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Single-value form used for headers; a null pattern yields false.
		/// </summary>
		private bool matchValue(StringMatch match, string value)
		{
			if (match == null)
			{
				return false;
			}

			if (match.matchString(value))
			{
				if (isDebug)
				{
					logger.Debug($"Matches Value -{value}-from{value}");
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns null when the rule has no properties. Otherwise it turns the name/value pairs
		/// into a map and lets the URI prefix scheme compute the suffix, which may set
		/// shouldDeferIdentification.
		/// </summary>
		public virtual string getNameForMatchingPayload(IMatchPointPayload payLoad, IMatchPointRule matchRule, string definitionName, ADBoolean shouldDeferIdentification)
		{
			ServletRequest servletRequest = (ServletRequest) payLoad;
			ServletMatchRule servletMatchRule = (ServletMatchRule) matchRule;
			if (servletMatchRule.getRuleProperties() == null || servletMatchRule.getRuleProperties().Length == 0)
			{
				return null;
			}

			ADMap<string, string> properties = NameValuePair.convertNameValuePairsToMap(servletMatchRule.getRuleProperties());
			return uriPrefixNamingScheme.getSuffix(servletRequest, definitionName, true, properties, shouldDeferIdentification);
		}

		/// <summary>
		/// True only for an exact "POST" method in new-style mode, when the rule sets
		/// uri-suffix-scheme to the parameter-value scheme and the suffix-key parameter is absent
		/// from the query string and the application has not loaded parameters yet.
		/// </summary>
		private bool determineIfGetParameterSplitSpecified(ServletRequest servletRequest, ServletMatchRule servletMatchRule)
		{
			if (txMonitor == null)
			{
				txMonitor = TransactionMonitoringService.getTransactionMonitor();
			}
			bool getParameterSplitConfigSpecified = false;
			// The method comparison is case-sensitive here, unlike matchHTTPMethod.
			if (!txMonitor.isUseOldServletSplitOnGetParameterRule() && "POST".Equals(servletRequest.getHttpMethod()))
			{
				NameValuePair[] properties = servletMatchRule.getRuleProperties();
				if (properties != null)
				{
					string urlSuffixScheme = null;
					string suffixKey = null;
					foreach (NameValuePair nameValuePair in properties)
					{
						if (nameValuePair.getName().Equals("uri-suffix-scheme"))
						{
							urlSuffixScheme = nameValuePair.getValue();
						}
						else if (nameValuePair.getName().Equals("suffix-key"))
						{
							suffixKey = nameValuePair.getValue();
						}

						// The loop stops once both properties have been seen, so later pairs are
						// ignored; if either property is never found, the result stays false.
						if (urlSuffixScheme != null && suffixKey != null)
						{
							if ((URISuffixSchemeHelper.getEnumValue(urlSuffixScheme) == URISuffixScheme.PARAM_VALUE) && (servletRequest.getParameterValuesFromQueryString(suffixKey) == null) && !servletRequest.isAppHasLoadedParameters())
							{
								getParameterSplitConfigSpecified = true;
							}
							break;
						}
					}
				}
			}
			else if (txMonitor.isUseOldServletSplitOnGetParameterRule())
			{
				// In old-style mode, the request is marked as having loaded parameters instead,
				// and the result is false.
				servletRequest.setAppHasLoadedParameters(true);
			}
			return getParameterSplitConfigSpecified;
		}


		/// <summary>
		/// Determine if any of the advanced split condition has been specified so that we can defer the naming to payload identification
		/// </summary>
		/// <param name="servletMatchRule"></param>
		/// <returns></returns>
		protected internal virtual bool determineIfPayloadIdentificationNeeded(ServletMatchRule servletMatchRule)
		{
			// Payload identification is considered only for rules with a URI; method split config
			// takes precedence over any XML settings on the same rule.
			if (txMonitor == null)
			{
				txMonitor = TransactionMonitoringService.getTransactionMonitor();
			}

			// check if payload identification is needed
			if (servletMatchRule.getUri() != null)
			{
				// is method split rule specified
				// if the purpose of this rule is to split fully qualified transaction name using parameter value or json then exclude
				if (servletMatchRule.getMethodSplitConfig() != null)
				{
					MethodTransactionSplitConfig methodInvocation = servletMatchRule.getMethodSplitConfig();
					// Deferral is always needed for non-JSON classes; for a JSON class it depends
					// on whether JSON identification is enabled.
					return !"org.json.JSONObject".Equals(methodInvocation.getClassName()) || txMonitor.isEnableJsonIdentification();

				}
				//is xml split condition specified
				else if (servletMatchRule.getXpathExpressionConfig() != null || servletMatchRule.getXmlJavaBindingConfig() != null)
				{
					// XPath or XML binding split defers only when XML identification is enabled.
					return txMonitor.isEnableXmlIdentification();
				}
			}
			return false;
		}
	}
}
