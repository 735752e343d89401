/*
 * Wraps an unexpected cause in an EvalException with a fixed message. It is never marked
 * repeating.
 */
namespace com.alvirel.ee.agent.util.expression.eval
{
	using System;
	
	[Serializable]
	public class RuntimeExpressionError:EvalException
	{
		internal RuntimeExpressionError(System.Exception cause):base("This is bug and should not have happened.  Please notify support.", cause)
		{
		}
	}
}
