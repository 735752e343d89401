/*
 * Signals an expression that could not be parsed, and builds its message from the quoted
 * expression text followed by the given reason.
 */
using System;

namespace com.alvirel.ee.agent.util.expression.eval
{


	public class InvalidExpressionException : EvalException
	{
		internal InvalidExpressionException(String expression, String reason) : this(expression, reason, false)
		{

		}

		internal InvalidExpressionException(String expression, String reason, bool repeating) : base("Invalid expression: \"" + expression + "\" - reason: " + reason)
		{

		}


	}
}
