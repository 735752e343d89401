/*
 * Pairs a text value with a token type for the Mongo lexer; ToString returns the text as stored.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.lexer
{
    public class Token
    {
        public enum TokenType
        {
            STRING_LITERAL,
            NUMERIC_LITERAL,
            KEYWORD
        }

        private readonly TokenType? mTokenType;
        private readonly string mValue;

        public Token(TokenType? tokenType, string value)
        {
            mTokenType = tokenType;
            mValue = value;
        }

        public override string ToString()
        {
            return mValue;
        }

        /// <summary>
        /// Returns true if the type matches any of the given types, and false when no type is
        /// given.
        /// </summary>
        public virtual bool any(params TokenType[] tokenTypes)
        {
            foreach (TokenType tokenType in tokenTypes)
            {
                if (@is(tokenType))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes a nullable type, so a token built with a null type matches only null.
        /// </summary>
        public virtual bool @is(TokenType? tokenType)
        {
            return mTokenType == tokenType;
        }

        public virtual int length()
        {
            // A null value counts as length 0.
            if (mValue != null)
            {
                return mValue.Length;
            }
            else
            {
                return 0;
            }
        }
    }
}
