using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.stringop
{
    /// <summary>
    /// Obfuscated name of StringUtils: q the empty string, o null-safe equals, bg isEmpty, d a
    /// tokenizer over the separator characters.
    /// </summary>
    internal class ox : StringUtils
    {
        public const string q = "";

        public static bool o(string s1, string s2)
        {
            return StringOperations.eqOrNull(s1, s2);
        }

        public static bool bg(string s)
        {
            return StringOperations.isEmpty(s);
        }

        public static IStringTokenizer d(string str, string separators)
        {
            return StringOperations.createStringTokenizer(str, separators);
        }
    }
}
