using System;

namespace com.alvirel.ee.agent.util.expression.eval
{

	/// <summary>
	/// Base for all expression failures; the repeating flag lets callers log an error once and
	/// quiet later repeats of it.
	/// </summary>
	public abstract class EvalException : System.Exception
	{
		/// <summary>
		/// Set to true if a prior attempt to evaluate this expression resulted in an error </summary>
		/// <seealso cref= ParsedExpression#evaluate(Object) </seealso>
		private bool repeatingError = false;

		protected internal EvalException(String message) : this(message, null)
		{

		}

		protected internal EvalException(String message, Exception cause) : base(message, cause)
		{
		}


		/// <summary>
		/// Marks whether this error has already been seen for the same expression.
		/// </summary>
		protected internal EvalException(String message, bool repeatingError) : this(message, null)
		{
			this.repeatingError = repeatingError;

		}

		public virtual bool isRepeatingException()
		{
			return repeatingError;
		}

		internal virtual void setRepeatingException(bool repeatingError)
		{
			this.repeatingError = repeatingError;
		}
	}
}
