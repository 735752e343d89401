// Part of the WMI stand-in (System.Management): reads the WQL its callers pass, SELECT * or a list of
// properties FROM a class, with an optional WHERE condition of comparisons (property = value, property != value;
// the value a number or a quoted string) joined by AND and OR, AND binding tighter. Strings compare without
// regard to case and a property without a value matches no comparison, as in WQL. Anything else is an invalid
// query.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace System.Management
{
    internal sealed class WqlQuery
    {
        private static readonly Regex Token = new Regex(@"\G\s*('[^']*'|""[^""]*""|!=|[=,*]|[^\s=!,*'""]+)\s*");
        private static readonly Regex Identifier = new Regex(@"^\w+$");

        private readonly List<string> _tokens = new List<string>();
        private readonly List<string> _conditionProperties = new List<string>();
        private int _next;
        private string[] _properties;
        private Func<IDictionary<string, object>, bool> _condition = instance => true;

        public string ClassName { get; private set; }

        public static WqlQuery Parse(string text)
        {
            var query = new WqlQuery();
            for (int at = 0; at < text.Length;)
            {
                Match token = Token.Match(text, at);
                if (!token.Success)
                {
                    throw Invalid();
                }
                query._tokens.Add(token.Groups[1].Value);
                at += token.Length;
            }
            query.Expect("select");
            if (!query.Accept("*"))
            {
                var properties = new List<string> { query.Name() };
                while (query.Accept(","))
                {
                    properties.Add(query.Name());
                }
                query._properties = properties.ToArray();
            }
            query.Expect("from");
            query.ClassName = query.Name();
            if (query.Accept("where"))
            {
                query._condition = query.Or();
            }
            if (query._next != query._tokens.Count)
            {
                throw Invalid();
            }
            return query;
        }

        public bool Matches(IDictionary<string, object> instance)
        {
            foreach (string property in _conditionProperties)
            {
                if (!instance.ContainsKey(property))
                {
                    throw Invalid();
                }
            }
            return _condition(instance);
        }

        public IDictionary<string, object> Select(IDictionary<string, object> instance)
        {
            if (_properties == null)
            {
                return instance;
            }
            var selected = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (string property in _properties)
            {
                object value;
                if (!instance.TryGetValue(property, out value))
                {
                    throw Invalid();
                }
                selected[property] = value;
            }
            return selected;
        }

        /// <summary>
        /// Unlike WQL, this stub reads no parentheses and no NOT, so a condition can be grouped
        /// only by AND binding tighter than OR.
        /// </summary>
        private Func<IDictionary<string, object>, bool> Or()
        {
            Func<IDictionary<string, object>, bool> condition = And();
            while (Accept("or"))
            {
                Func<IDictionary<string, object>, bool> left = condition, right = And();
                condition = instance => left(instance) || right(instance);
            }
            return condition;
        }

        private Func<IDictionary<string, object>, bool> And()
        {
            Func<IDictionary<string, object>, bool> condition = Comparison();
            while (Accept("and"))
            {
                Func<IDictionary<string, object>, bool> left = condition, right = Comparison();
                condition = instance => left(instance) && right(instance);
            }
            return condition;
        }

        private Func<IDictionary<string, object>, bool> Comparison()
        {
            string property = Name();
            string comparison = Next();
            // Real WQL also accepts <>, <, >, <=, >= and LIKE, but this stub reads only = and !=,
            // so a query using any of those others is an invalid query here.
            if (comparison != "=" && comparison != "!=")
            {
                throw Invalid();
            }
            bool equal = comparison == "=";
            string literal = Next();
            _conditionProperties.Add(property);
            if (literal[0] == '\'' || literal[0] == '"')
            {
                // The text between the quotes is taken as it stands, whereas WQL reads a backslash
                // in a string as an escape, so a doubled backslash in a path stays doubled here.
                string text = literal.Substring(1, literal.Length - 2);
                return instance => instance[property] != null
                    && string.Equals(Convert.ToString(instance[property], CultureInfo.InvariantCulture), text, StringComparison.OrdinalIgnoreCase) == equal;
            }
            decimal number;
            if (!decimal.TryParse(literal, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                throw Invalid();
            }
            return instance => instance[property] != null
                && (Convert.ToDecimal(instance[property], CultureInfo.InvariantCulture) == number) == equal;
        }

        private string Name()
        {
            string name = Next();
            if (!Identifier.IsMatch(name))
            {
                throw Invalid();
            }
            return name;
        }

        private void Expect(string keyword)
        {
            if (!Accept(keyword))
            {
                throw Invalid();
            }
        }

        private bool Accept(string token)
        {
            if (_next < _tokens.Count && string.Equals(_tokens[_next], token, StringComparison.OrdinalIgnoreCase))
            {
                _next++;
                return true;
            }
            return false;
        }

        private string Next()
        {
            if (_next == _tokens.Count)
            {
                throw Invalid();
            }
            return _tokens[_next++];
        }

        private static ManagementException Invalid()
        {
            return new ManagementException("Invalid query");
        }
    }
}
