/*
 * Splits the string once, at construction, on each of the separator characters and drops empty
 * pieces; tokens are then handed out through a moving cursor. For example, "a,,b" with "," yields
 * "a" and then "b".
 */
using System;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.stringop
{
    class StringTokenizerImpl : IStringTokenizer
    {
        private readonly string[] tokens;
        private int position;

        public StringTokenizerImpl(string str, string separator)
        {
            tokens = str.Split(separator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }

        public virtual int countTokens()
        {
            return tokens.Length - position;
        }

        public virtual string nextToken()
        {
            // A call past the last token throws IndexOutOfRangeException, so callers check
            // hasMoreTokens first.
            var s = tokens[position];
            position++;
            return s;
        }

        public bool hasMoreElements()
        {
            return position < tokens.Length;
        }

        public virtual bool hasMoreTokens()
        {
            return position < tokens.Length;
        }
    }
}
