namespace com.alvirel.ee.agent.util.expression.eval
{
	using System;
	
	/// <summary>
	/// The invalid expression exception indicates an invalid expression was provided, e.g. eval("1 ++").
	/// </summary>
	[Serializable]
	public class InvalidExpressionException:EvalException
	{
	    internal InvalidExpressionException(string expr, string errorMessage)
            : this(expr, errorMessage, false)
        {
        }

        /// <summary>
        /// The message always starts with the offending expression, e.g. "Invalid expression [1
        /// ++]. " followed by errorMessage.
        /// </summary>
        internal InvalidExpressionException(string expr, string errorMessage, bool repeatingError)
            : base("Invalid expression [" + expr + "]. " + errorMessage, repeatingError)
        {
        }
	}
}
