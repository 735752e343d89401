/*
 * Wraps any exception raised while evaluating an expression, keeping it as the inner cause.
 */
using System;

namespace com.alvirel.ee.agent.util.expression.eval
{

	public class RuntimeExpressionError : EvalException
	{
		internal RuntimeExpressionError(Exception cause) : base("Runtime exception encountered evaluating expression", cause)
		{
		}
	}
}
