/*
 * Signals a parse failure in the Mongo query lexer. For expected a and actual b, the two-argument
 * form builds the message Unexpected token.  Expected 'a', actual 'b'.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.lexer
{
    internal class ExpressionParserException : Exception
    {
        public ExpressionParserException(string expected, string actual)
            : this("Unexpected token.  Expected '" + expected + "', actual '" + actual + "'")
        {
        }

        public ExpressionParserException(string message)
            : base(message)
        {
        }
    }
}
