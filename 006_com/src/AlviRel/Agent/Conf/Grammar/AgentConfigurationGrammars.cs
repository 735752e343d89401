/*
 * Expands configuration text using a grammar chosen by a leading marker. "!ps!" selects
 * PowerShell-style ${...} substitution from environment variables and agent properties. "!cmd!" or
 * no marker falls back to the platform's %NAME% environment expansion. GrammarResolver.Instance
 * builds the resolver once with both grammars registered, and ExpandText strips the marker before
 * passing the rest to the chosen grammar. The file also holds null-tolerant Type name helpers,
 * plus array and type-filtering helpers for collections.
 */
using AlviRel.Common.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
// ReSharper disable once CheckNamespace

namespace AlviRel.Agent.Conf.Grammar
{
    public class GrammarResolver
    {
        /// <summary>
        /// Built on first access to Instance. The default grammar is also registered under "cmd",
        /// so text starting with "!cmd!" is routed to it explicitly, with the marker removed.
        /// </summary>
        private static readonly Lazy<GrammarResolver> InitializedGrammarResolverLazy = new Lazy<GrammarResolver>(() =>
        {
            var defaultGrammar = new CmdGrammar();
            var grammarResolver = new GrammarResolver(defaultGrammar, "cmd");

            grammarResolver.RegisterGrammar(new PowerShellGrammar(), "ps");
            return grammarResolver;
        });

        public static GrammarResolver Instance
        {
            get { return InitializedGrammarResolverLazy.Value; }
        }

        private readonly IGrammar _defaultGrammar;
        /// <summary>
        /// Keys are stored wrapped in exclamation marks, so "ps" is kept as "!ps!" and is matched
        /// against the start of the text.
        /// </summary>
        private readonly Dictionary<string, IGrammar> _prefixToGrammarMap = new Dictionary<string, IGrammar>();

        public GrammarResolver(IGrammar defaultGrammar, string defaultGrammarPrefix)
        {
            _defaultGrammar = defaultGrammar;
            RegisterGrammar(defaultGrammar, defaultGrammarPrefix);
        }

        public void RegisterGrammar(IGrammar grammar, string grammarPrefix)
        {
            // Dictionary.Add throws if the same prefix is registered a second time, including the
            // default prefix given to the constructor.
            _prefixToGrammarMap.Add("!" + grammarPrefix + "!", grammar);
        }

        public string ExpandText(string text)
        {
            // Picks a registered marker that the text starts with. For example, "!ps!${env:TEMP}"
            // matches "!ps!", and "${env:TEMP}" alone is expanded by the PowerShell grammar. Text
            // with no marker goes whole to the default grammar.
            var grammarPrefix = _prefixToGrammarMap.Keys.FirstOrDefault(text.StartsWith);
            if (grammarPrefix != null)
            {
                return _prefixToGrammarMap[grammarPrefix].Expand(text.Substring(grammarPrefix.Length));
            }

            return _defaultGrammar.Expand(text);
        }
    }

    public class PowerShellGrammar : IGrammar
    {
        /// <summary>
        /// Replaced in both constructors: the parameterless one shares the static environment map
        /// itself, and the other builds a new merged dictionary.
        /// </summary>
        private readonly Dictionary<string, string> _variables = new Dictionary<string, string>();
        private readonly MatchEvaluator _Evaluator;

        /// <summary>
        /// Matches ${key} with a non-greedy key, so the key ends at the first closing brace and an
        /// empty ${} is not matched.
        /// </summary>
        static readonly Regex _VariableRegex = new Regex(@"(\${(?<key>.+?)})", RegexOptions.Compiled);
        /// <summary>
        /// Filled once by the static constructor, so environment variables changed after type
        /// initialization are not seen.
        /// </summary>
        static readonly Dictionary<string, string> EnvVariableToValueMap = new Dictionary<string, string>();
        /// <summary>
        /// Consulted only after _variables misses. Each value is computed on first use and then
        /// cached for the life of the process.
        /// </summary>
        static readonly Dictionary<string, Lazy<string>> AgentPropertyToValueFuncMap = new Dictionary<string, Lazy<string>>
        {
            // agent properties
            { ToAgentPropertyName("IIS_VIRTUAL_APPLICATION_PATH"), new Lazy<string>(() => OsPlatformUtils.IsWindows ? IisInformation.HostingEnvironmentApplicationVirtualPath?.ToLower() : null) }
        };

        static PowerShellGrammar()
        {
            foreach (DictionaryEntry env in Environment.GetEnvironmentVariables())
            {
                // Keys become "env:NAME", which is exactly the key a ${env:NAME} placeholder
                // captures.
                EnvVariableToValueMap[ToEnvironmentVariableName(env.Key.ToString())] = env.Value.ToString();
            }
        }

        private static string ToEnvironmentVariableName(string name)
        {
            return "env:" + name;
        }

        private static string ToAgentPropertyName(string name)
        {
            return "property:" + name;
        }

        public PowerShellGrammar()
        {
            _Evaluator = ReplaceVariable;
            _variables = EnvVariableToValueMap;
        }

        public PowerShellGrammar(IEnumerable<KeyValuePair<string, string>> additionalProperties)
        {
            _Evaluator = ReplaceVariable;
            if (additionalProperties == null) { throw new ArgumentNullException("additionalProperties"); }

            // Additional keys get the "property:" prefix, so they cannot collide with "env:" keys.
            // A duplicate key among the additional properties makes ToDictionary throw.
            _variables = EnvVariableToValueMap.Concat(additionalProperties.Select(kv => new KeyValuePair<string, string>(ToAgentPropertyName(kv.Key), kv.Value))).ToDictionary(kv => kv.Key, kv => kv.Value);
        }

        public string Expand(string text)
        {
            return _VariableRegex.Replace(text, _Evaluator);
        }

        private string ReplaceVariable(Match match)
        {
            var group = match.Groups["key"];
            if (group.Success)
            {
                string value;
                // Both maps use the default ordinal, case-sensitive comparer, so ${env:Path} and
                // ${env:PATH} are different keys.
                if (_variables.TryGetValue(group.Value, out value)) { return value; }

                Lazy<string> valueLazy;
                if (AgentPropertyToValueFuncMap.TryGetValue(group.Value, out valueLazy)) { return valueLazy.Value; }
            }
            // Unknown keys leave the placeholder text unchanged; for example, "${nope}" stays
            // exactly as written.
            return match.Value;
        }
    }
}

static class TypeExtensions
{
    /// <summary>
    /// Returns null for a null type instead of throwing; getSimpleName below does the same.
    /// </summary>
    public static string getName(this System.Type type)
    {
        if (type == null)
        {
            return null;
        }
        return type.FullName;
    }

    public static string getSimpleName(this System.Type type)
    {
        if (type == null)
        {
            return null;
        }
        return type.Name;
    }
}

static class CollectionExtensions
{
    public static T[] ToArray<T>(this ICollection<T> c)
    {
        T[] retArray = new T[c.Count];
        if (c.Count > 0)
        {
            c.CopyTo(retArray, 0);
        }
        return retArray;
    }

    /// <summary>
    /// Enumerates the sequence twice, once to count and once to copy. If the second pass yields
    /// fewer items, the remaining slots keep default values, and any extra items are dropped.
    /// </summary>
    public static T[] ToArray<T>(this IEnumerable<T> e)
    {
        T[] retArray = new T[e.Count()];
        var it = e.GetEnumerator();
        for (int i = 0; i < retArray.Length && it.MoveNext(); i++)
        {
            retArray[i] = it.Current;
        }
        return retArray;
    }

    /// <summary>
    /// Filters lazily as the caller enumerates. Null elements are skipped because null never passes
    /// an is T test.
    /// </summary>
    public static IEnumerable<T> OfType<T>(this IEnumerable e)
    {
        var it = e.GetEnumerator();
        while (it.MoveNext())
        {
            if (it.Current is T)
            {
                yield return (T)it.Current;
            }
        }
    }
}
