/*
 * Decides whether a runtime event falls under one include permission by testing the permission's
 * filters in order against the event's target, the thread, the stack frames and the request
 * headers and parameters. Each criterion passes when its include list matches and its exclude list
 * does not. Every pattern comparison goes through MatchesValue, which expands ${key} references,
 * turns '\' into '/' and converts the wildcards into an anchored case-insensitive regex. Derived
 * classes only supply the target string through ExtractTarget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using AlviRel.Log;

namespace AlviRel.Agent.Services.SecureApp.Policy
{
    /// <summary>
    /// Matches a runtime event against the filters of one include permission. The first active filter
    /// whose include lists match and whose exclude lists do not decides the result; when none does,
    /// no rule applies and the result is null.
    /// </summary>
    /// <remarks>
    /// Target, stack and thread patterns use '*' and '?' wildcards, compare case-insensitively and
    /// may name system properties as ${key}. Header and parameter patterns are "name" (present) or
    /// "name=value pattern". An empty or missing include list matches everything.
    /// </remarks>
    internal abstract class PolicyFilter<T> : IPolicyFilter<T>
        where T : RuntimeEvent
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.agent.secapp.PolicyFilter");

        /// <summary>
        /// Captures the key between "${" and the first "}", so "${home}/x" yields the key "home".
        /// </summary>
        private static readonly Regex PropertyReference = new Regex(@"\$\{([^}]+)\}", RegexOptions.Compiled);

        private readonly EventIncludePermissionFilter _permissionFilter;
        private readonly ISystemProperties _systemProperties;

        protected PolicyFilter(EventIncludePermissionFilter permissionFilter, ISystemProperties systemProperties)
        {
            _permissionFilter = permissionFilter ?? throw new ArgumentNullException(nameof(permissionFilter));
            // May be null, in which case ExpandProperties leaves patterns unchanged.
            _systemProperties = systemProperties;
        }

        /// <summary>
        /// The value the filters' target patterns are matched against.
        /// </summary>
        protected abstract string ExtractTarget(T runtimeEvent);

        public IPolicyResult<T> Filter(T runtimeEvent, ITransactionMetadata transaction, IWebRequestMetadata webRequest)
        {
            // Both a missing event and a permission without a filter list mean that no rule
            // applies, the same result as finding no match.
            if (runtimeEvent == null || _permissionFilter.Filters == null)
            {
                return null;
            }

            // The target is normalized once here, and MatchesValue normalizes it again, which
            // changes nothing the second time.
            var target = Normalize(ExtractTarget(runtimeEvent));
            // List order decides the outcome: the first active filter that matches wins, even if a
            // later one would block or allow differently.
            foreach (var filter in _permissionFilter.Filters)
            {
                if (filter == null || !filter.Active)
                {
                    continue;
                }

                if (Matches(filter, target, transaction, webRequest))
                {
                    Log.Debug($"Event [{runtimeEvent}] matched policy filter {filter.Name}, block = {filter.Block}");
                    return new PolicyFilterResult<T>(runtimeEvent, transaction, webRequest, filter.Name, filter.Block, filter.Message);
                }
            }

            return null;
        }

        private bool Matches(EventFilter filter, string target, ITransactionMetadata transaction, IWebRequestMetadata webRequest)
        {
            if (!IncludedAndNotExcluded(filter.IncludeTargets, filter.ExcludeTargets, p => MatchesValue(p, target)))
            {
                return false;
            }

            // The thread recorded in the transaction takes precedence. A null name never matches,
            // so a set include thread list then rejects the event and an exclude list lets it
            // pass.
            var threadName = transaction?.ThreadName ?? Thread.CurrentThread.Name;
            if (!IncludedAndNotExcluded(filter.IncludeThreads, filter.ExcludeThreads, p => MatchesValue(p, threadName)))
            {
                return false;
            }

            // Frames are only extracted when a stack list is present. Without a transaction the
            // list is empty, so include stacks fail and exclude stacks pass.
            if (IsSet(filter.IncludeStacks) || IsSet(filter.ExcludeStacks))
            {
                var frames = transaction?.ExtractStackTrace()?.ToList() ?? new List<string>();
                if (!IncludedAndNotExcluded(filter.IncludeStacks, filter.ExcludeStacks, p => frames.Any(f => MatchesValue(p, f))))
                {
                    return false;
                }
            }

            // Without a web request the extractor is null and every pattern fails, so a set
            // include header list rejects the event and an exclude list has no effect.
            if (!IncludedAndNotExcluded(filter.IncludeHeaders, filter.ExcludeHeaders, p => MatchesNamedValue(p, webRequest == null ? null : webRequest.ExtractHttpHeaders)))
            {
                return false;
            }

            return IncludedAndNotExcluded(filter.IncludeParameters, filter.ExcludeParameters, p => MatchesNamedValue(p, webRequest == null ? null : webRequest.ExtractHttpParameters));
        }

        private static bool IsSet(string[] patterns)
        {
            return patterns != null && patterns.Length > 0;
        }

        private static bool IncludedAndNotExcluded(string[] include, string[] exclude, Func<string, bool> matches)
        {
            if (IsSet(include) && !include.Any(matches))
            {
                return false;
            }

            return !IsSet(exclude) || !exclude.Any(matches);
        }

        private bool MatchesNamedValue(string pattern, Func<string, IEnumerable<string>> extract)
        {
            if (extract == null || string.IsNullOrEmpty(pattern))
            {
                return false;
            }

            var separator = pattern.IndexOf('=');
            var name = separator < 0 ? pattern : pattern.Substring(0, separator);
            var values = extract(name.Trim())?.ToList();
            if (values == null || values.Count == 0)
            {
                return false;
            }

            return separator < 0 || values.Any(v => MatchesValue(pattern.Substring(separator + 1), v));
        }

        private bool MatchesValue(string pattern, string value)
        {
            if (pattern == null || value == null)
            {
                return false;
            }

            // Normalizing before escaping removes every backslash, so after Regex.Escape the only
            // "\*" and "\?" sequences left are the escaped wildcards. "C:\Temp\*.exe" becomes
            // "^C:/Temp/.*\.exe$", which matches "c:\temp\a.exe" once that value is normalized
            // too. Because expansion comes first, '*' and '?' inside property values also act as
            // wildcards.
            var regex = "^" + Regex.Escape(Normalize(ExpandProperties(pattern))).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return Regex.IsMatch(Normalize(value), regex, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        private string ExpandProperties(string pattern)
        {
            if (_systemProperties == null)
            {
                return pattern;
            }

            // A key whose property is null stays in the pattern as the literal text "${key}".
            return PropertyReference.Replace(pattern, m => _systemProperties[m.Groups[1].Value] ?? m.Value);
        }

        private static string Normalize(string value)
        {
            return value?.Replace('\\', '/');
        }
    }
}
