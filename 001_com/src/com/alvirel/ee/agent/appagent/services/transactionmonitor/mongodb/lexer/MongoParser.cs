/*
 * Walks a JSON-like Mongo query by recursive descent over one shared cursor. It sends each
 * structural character and each name, string, boolean, null or number token to the Emitter in
 * order. parseValue picks a branch from the current character, and documents and arrays call back
 * into it for each element. nextChar moves the cursor past whitespace, so whitespace never reaches
 * the emitter. charAt throws at the end of the text or on an unexpected character.
 */
using com.alvirel.ee.util.stringop;

using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.lexer
{
    public class MongoParser : IExpressionParser
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.mongo.MongoParser");
        private const string FALSE_VALUE = "false";

        private const string NULL_VALUE = "null";

        private const string NUMBER = "^[-+]?[0-9]*\\.?[0-9]+([eE][-+]?[0-9]+)?";

        private const string TRUE_VALUE = "true";

        /// <summary>
        /// Returned by nextChar once the cursor passes the end; charAt then throws, because the
        /// cursor is at or past the length.
        /// </summary>
        private static char EOL = (char)0xffff;

        private static readonly StringRegexOperations.Pattern PATTERN = StringRegexOperations.Pattern.compile(NUMBER);

        private readonly Emitter mEmitter;
        private readonly int numberLength;

        private int mCurrent;

        private string mJson;

        /// <summary>
        /// Set by the first quoted value reached through parseValue. Names go through parseName and
        /// never set it.
        /// </summary>
        private bool mFirstLiteral;

        /// <summary>
        /// While this is set, both emit methods drop everything. It is one flag rather than a depth
        /// count, so the end of any nested name-value pair clears it.
        /// </summary>
        private bool mIgnoreText;

        public MongoParser(Emitter emitter, int numberLength)
        {
            mEmitter = emitter;
            this.numberLength = numberLength;
        }

        /// <summary>
        /// parse does not call this, so mFirstLiteral stays set across parses on one instance. Call
        /// reset first so the next query's first string is again sent as a keyword.
        /// </summary>
        public virtual void reset()
        {
            mCurrent = 0;
            mJson = null;
            mFirstLiteral = false;
            mIgnoreText = false;
        }

        public virtual void parse(string queryString)
        {
            // Empty input returns with nothing emitted. Otherwise the trimmed text is parsed as
            // one value, and any text after that value is ignored.
            if (StringOperations.isEmpty(queryString))
            {
                return;
            }
            mJson = queryString.Trim();

            try
            {
                parseValue();
            }
            catch (ExpressionParserException epe)
            {
                logger.Debug($"Unable to parse mongo query - {epe.Message}");
            }
        }

        private void parseValue()
        {
            char c = charAt();
            if (c == '[')
            {
                parseArray();
            }
            else if (c == '{')
            {
                parseDocument();
            }
            else if (c == '"')
            {
                // For {"a":"x","b":"y"} with the masking emitter, the output is {"a":"x","b":?},
                // because "x" is the first value string and goes out as a keyword.
                if (!mFirstLiteral)
                {
                    mFirstLiteral = true;
                    parseString(false);
                }
                else
                {
                    parseString(true);
                }
            }
            else if (c == 't' || c == 'f')
            {
                parseBoolean();
            }
            else if (c == 'n')
            {
                parseNull();
            }
            else if (char.IsDigit(c) || c == '+' || c == '-')
            {
                parseNumber();
            }
            else if (c == '?')
            {
                // A question mark is passed through as it is, so text that already holds this
                // placeholder can be parsed again.
                emit(c);
                nextChar();
            }
            else
            {
                throw new ExpressionParserException("Unexpected char '" + c + "'.");
            }
        }

        private void parseArray()
        {
            emit(charAt('['));
            nextChar();
            if (charAt() != ']')
            {
                parseValue();
                while (charAt() == ',')
                {
                    emit(charAt());
                    nextChar();
                    parseValue();
                }
            }
            emit(charAt(']'));
            nextChar();
        }

        private void parseDocument()
        {
            emit(charAt('{'));
            nextChar();
            if (charAt() != '}')
            {
                parseNameValue();
                while (charAt() == ',')
                {
                    emit(charAt());
                    nextChar();
                    parseNameValue();
                }
            }
            emit(charAt('}'));
            nextChar();
        }

        private void parseNameValue()
        {
            string name = parseName();
            emit(charAt(':'));
            nextChar();

            // The name includes its quotes, because getString keeps them. For {"x":{"$in":[1,2]}}
            // the output is {"x":{"$in":}}, because the name and the colon are sent before the
            // flag is set.
            if (string.Compare(name, "\"$in\"") == 0)
            {
                mIgnoreText = true;
            }
            parseValue();

            if (mIgnoreText)
            {
                mIgnoreText = false;
            }
        }

        private string parseName()
        {
            return parseString(false);
        }

        private string parseString(bool isLiteral)
        {
            string value = getString();
            emit(new Token(isLiteral ? Token.TokenType.STRING_LITERAL : Token.TokenType.KEYWORD, value));
            nextChar();
            return value;
        }

        private void parseBoolean()
        {
            string value;
            // Looks at up to five characters, so a word cut short at the end of the text, such as
            // tru, throws.
            string remainder = mJson.Substring(mCurrent, System.Math.Min(5, mJson.Length - mCurrent));
            if (remainder.StartsWith(TRUE_VALUE))
            {
                value = TRUE_VALUE;
            }
            else if (remainder.StartsWith(FALSE_VALUE))
            {
                value = FALSE_VALUE;
            }
            else
            {
                throw new ExpressionParserException("Boolean - true/false", remainder);
            }
            // Stops one short of the word's end, because nextChar moves one place further before
            // skipping whitespace. Booleans go out as string literals, so the masking emitter
            // replaces them too.
            mCurrent += value.Length - 1;
            emit(new Token(Token.TokenType.STRING_LITERAL, value));
            nextChar();
        }

        private void parseNumber()
        {
            string value = "";
            // With numberLength 10 and -12.5e3,... the match is -12.5e3, the cursor moves six
            // places and nextChar lands on the comma. With no match, an empty numeric token is
            // sent and the cursor moves one character. A number longer than the window is cut, and
            // its remaining digits stay at the cursor.
            string original = mJson.Substring(mCurrent, System.Math.Min(numberLength, mJson.Length - mCurrent));
            StringRegexOperations.Matcher matcher = PATTERN.matcher(original);
            if (matcher.find())
            {
                value = matcher.group();
                mCurrent += value.Length - 1;
            }

            emit(new Token(Token.TokenType.NUMERIC_LITERAL, value));
            nextChar();
        }

        private void parseNull()
        {
            string remainder = mJson.Substring(mCurrent, System.Math.Min(5, mJson.Length - mCurrent));
            if (!remainder.StartsWith(NULL_VALUE))
            {
                throw new ExpressionParserException(NULL_VALUE, remainder);
            }
            mCurrent += NULL_VALUE.Length - 1;
            emit(new Token(Token.TokenType.STRING_LITERAL, NULL_VALUE));
            nextChar();
        }

        private string getString()
        {
            System.Text.StringBuilder value = new System.Text.StringBuilder();
            value.Append(charAt('"'));
            // The value keeps both quotes. Because nextChar skips whitespace, spaces inside the
            // string are dropped, so "a b" becomes "ab". A backslash and the character after it
            // are kept together, so an escaped quote does not end the string. Running out of text
            // throws from charAt.
            while (nextChar() != '"')
            {
                char c = charAt();
                if (c == '\\')
                {
                    value.Append(c);
                    c = nextChar();
                }
                value.Append(c);
            }
            value.Append(charAt('"'));
            return value.ToString();
        }

        private char nextChar()
        {
            mCurrent++;
            while (mCurrent < mJson.Length)
            {
                char c = mJson[mCurrent];
                if (!char.IsWhiteSpace(c))
                {
                    return c;
                }
                mCurrent++;
            }
            return EOL;
        }

        private char charAt()
        {
            if (mCurrent >= mJson.Length)
            {
                throw new ExpressionParserException("Unexpected end of string.");
            }
            return mJson[mCurrent];
        }

        private char charAt(char expected)
        {
            char c = charAt();
            if (c != expected)
            {
                throw new ExpressionParserException("Invalid Json expression.  Found '" + c + "'; Expected '" + expected + "'.");
            }
            return c;
        }

        private void emit(char c)
        {
            if (!mIgnoreText)
            {
                mEmitter.emit(c);
            }
        }

        private void emit(Token token)
        {
            if (!mIgnoreText)
            {
                mEmitter.emit(token);
            }
        }
    }
}
