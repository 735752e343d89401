/*
 * Rebuilds query text from parser output, replacing every string or numeric literal token with a
 * question mark. Other tokens and single characters are appended unchanged.
 */
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.lexer
{
    public class MaskLiteralsEmitter : Emitter
    {
        protected internal StringBuilder mStringBuilder = new StringBuilder();


        public virtual void reset()
        {
            mStringBuilder = new StringBuilder();
        }

        public virtual int emit(Token token)
        {
            string value = token.any(Token.TokenType.STRING_LITERAL, Token.TokenType.NUMERIC_LITERAL)
                ? "?"
                : token.ToString();
            mStringBuilder.Append(value);
            // Returns the length of the text appended, which is 1 for a masked literal whatever
            // its original size.
            return value.Length;
        }

        public virtual int emit(char character)
        {
            mStringBuilder.Append(character);
            return 1;
        }

        public override string ToString()
        {
            return mStringBuilder.ToString();
        }
    }
}
