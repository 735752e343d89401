using System;

using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.util.sql
{
    /// <summary>Abstract base class for "tokenizing". This 'SQL tokenizer' has some extended
    ///  facilities over a generic parser, such as the 'isMember()' method
    ///  which will determine whether the current character lies in the argument array.
    /// 
    /// Subclasses should implement the 'nextToken()' method.
    /// </summary>
    public abstract class BaseTokenizer
    {
        public static readonly char[] NUMBERS = new [] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        public static readonly char[] WHITESPACE = new [] { '\t', '\r', '\n', ' ' };
        public const char SINGLE_QUOTE = '\'';
        public static readonly char[] SINGLE_QUOTE_ARRAY = new[] { SINGLE_QUOTE };
        public const char DOUBLE_QUOTE = '"';
        public static readonly char[] DOUBLE_QUOTE_ARRAY = new[] { DOUBLE_QUOTE };
        public const char ESCAPE_CHAR = '\\';
        public static readonly char[] DOT = new[] {'.'};

        /// <summary>
        /// This is the 'begin token position'
        /// </summary>
        protected internal int tokenPos;
        protected internal int tokenLength;
        protected internal char[] fullArray;
        protected internal int fullLength;

        public BaseTokenizer(String newStr)
        {
            if (newStr == null)
                newStr = "";
            // Upper-casing the whole input once lets matches() and isFullNumeric() compare against
            // upper-case literals such as 'E' without any case-folding.
            fullArray = newStr.ToUpper().ToCharArray();
            // fullLength is taken from the original string, not the upper-cased one, so matches()
            // and isEOF() assume ToUpper() keeps the same character count.
            fullLength = newStr.Length;
            reset();
        }

        public virtual void setStr(String newStr)
        {
            fullArray = newStr.ToUpper().ToCharArray();
            fullLength = newStr.Length;
            reset();
        }

        public virtual char getChar()
        {
            return getChar(0);
        }

        /// <summary>
        /// No bounds check; callers must make sure tokenPos + offset lies inside the input, as
        /// isNumeric() does before looking ahead.
        /// </summary>
        public virtual char getChar(int offset)
        {
            return fullArray[tokenPos + offset];
        }

        public virtual bool matches(char[] str2)
        {
            int j;
            char c;
            // Fails early when the sequence would run past the input instead of indexing out of
            // bounds.
            if (tokenPos + str2.Length > fullLength)
                return false;
            for (j = 0; j < str2.Length; j++)
            {
                c = str2[j];
                if (fullArray[tokenPos + j] != c)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Advances token by token until one starts with the given character sequence.
        /// </summary>
        public virtual bool findNext(char[] chars)
        {
            // Each call moves past the current token first, so a match at the current position is
            // skipped.
            while (nextToken())
                if (isMatch(chars))
                    return true;
            return false;
        }

        public virtual bool findNext(char chr)
        {
            while (nextToken())
                if (isMatch(chr))
                    return true;
            return false;
        }

        public virtual bool isEOF()
        {
            return tokenPos >= fullLength;
        }

        public virtual bool isMatch(char chr)
        {
            if (getChar() == chr)
                return true;
            return false;
        }

        public virtual bool isMatch(char[] str)
        {
            if (matches(str))
                return true;
            return false;
        }

        public virtual bool isMember(char[] members)
        {
            int i;
            char c, c2;
            for (i = 0; i < members.Length; i++)
            {
                // At the first position there is no preceding character to check for an escape, so
                // the current character is never treated as a member there.
                if (tokenPos == 0)
                {
                    return false;
                }
                c2 = getChar(-1);
                c = getChar();

                // this isn't a member if its prepended by an escape char
                if (c == members[i])
                {
                    if (c2 != '\\')
                        return true;
                    return false;
                }
            }
            return false;
        }

        public virtual bool isQuote()
        {
            return isSingleQuote() || isDoubleQuote();
        }

        public virtual bool isSingleQuote()
        {
            return isMember(SINGLE_QUOTE_ARRAY);
        }

        public virtual bool isDoubleQuote()
        {
            return isMember(DOUBLE_QUOTE_ARRAY);
        }

        public virtual bool isNumeric(int offset)
        {
            if (getChar(offset) >= '0' && getChar(offset) <= '9')
                return true;
            return false;
        }
        public virtual bool isFullNumeric(int offset)
        {
            if (getChar(offset) >= '0' && getChar(offset) <= '9')
                return true;
            if (getChar(offset) == '-')
                return true;
            if (getChar(offset) == '.')
                return true;
            if (getChar(offset) == 'E')
                return true;
            return false;
        }
        public virtual bool isNumeric()
        {
            if (isEOF())
                return false;
            if (isNumeric(0))
                return true;
            // An 'E' followed by a digit counts here too, so a token such as "E1" is reported as
            // numeric.
            if (getChar() != '-' && getChar() != '.' && getChar() != 'E')
                return false;
            // A sign, dot or exponent letter counts as numeric only when a digit follows, so "-5"
            // or ".5" qualify but a lone "-" does not.
            if (tokenPos + 1 >= fullLength)
                return false;
            if (isNumeric(1))
                return true;
            return false;
        }

        /// <summary>
        ///** Move 'begin token pos' back to the start of the string
        /// </summary>
        public virtual void reset()
        {
            tokenPos = 0;
            tokenLength = 0;
        }

        public virtual int tokenToInt()
        {
            return tokenToInt(0);
        }

        /// <summary>
        ///** Return the value of the token as an int 
        /// </summary>
        public virtual int tokenToInt(int offset)
        {
            char c;
            int ret = 0;
            int i = offset;
            // Reads at most tokenLength characters from tokenPos; a zero-length token gives 0.
            while (i < tokenLength)
            {
                c = fullArray[tokenPos + i];
                // Digits stop at the first dot, so the fractional part is dropped: "12.75" gives
                // 12.
                if (c == '.')
                    break;
                // No sign or digit check is made, so every character is read as a digit; a long
                // run of digits can overflow int without an error.
                ret = (ret * 10) + (c - '0');
                i++;
            }
            return ret;
        }

        /// <summary>
        ///** Return the token as a string 
        /// </summary>
        public virtual String tokenToString()
        {
            char[] newChars;
            {
                // A zero-length token gives an empty string.
                newChars = new char[tokenLength];
                Array.Copy(fullArray, tokenPos, newChars, 0, tokenLength);
            }
            return new String(newChars);
        }

        /// <summary>
        ///** Return the value of the string as currently is i.e. the full string, which is useful at EOF
        /// </summary>
        public override String ToString()
        {
            return new String(fullArray);
        }

        /// <summary>
        ///** Gets the next token, starting at the next place in the string. It moves
        ///  the 'token pos' to the character following the last character of the current token
        ///  This is where the next call of this method will look for a token, and the token
        ///  may be zero length.
        /// 
        ///  Will return true if it got a token, false if it found the end of the input.
        /// </summary>
        public abstract bool nextToken();
    }
    
}
