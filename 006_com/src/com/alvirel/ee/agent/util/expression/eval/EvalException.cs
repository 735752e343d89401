namespace com.alvirel.ee.agent.util.expression.eval
{
	using System;
	
	/// <summary>
	/// Abstract base for expression evaluation errors; the repeating flag lets loggers hold back
	/// duplicate reports of the same failure.
	/// </summary>
	[Serializable]
	public abstract class EvalException:System.Exception
	{
	    private bool repeatingException;

        /// <summary>
        /// Constructs a new exception with the specified detail message.
        /// 
        /// </summary>
        /// <param name="message">the detail message. </param>
        protected internal EvalException(string message)
            : this(message, null)
        {
        }

        /// <summary>
        /// Constructs a new exception with the specified detail message and cause.
        /// 
        /// </summary>
        /// <param name="message">the detail message. </param>
        /// <param name="cause">the corresponding exception </param>
        protected internal EvalException(string message, Exception cause)
            : base(message, cause)
        {
        }

        /// <summary>
        /// Constructs a new exception with the specified detail message and repeatingException.
        /// 
        /// </summary>
        /// <param name="message">the detail message. </param>
        protected internal EvalException(string message, bool repeatingError)
            : this(message, null)
        {
            // Set after the base constructor runs; the other constructors leave it false.
            this.repeatingException = repeatingError;
        }

        /// <returns> a boolean indicating if this exception must be considered repeating and
        ///         repeated error logs must be suppressed. </returns>
        public virtual bool isRepeatingException()
        {
            return repeatingException;
        }

        /// <param name="repeating"> indicates if this exception must be considered repeating and
        ///          repeated error logs must be suppressed. </param>
        internal virtual void setRepeatingException(bool repeating)
        {
            // Internal, so only this assembly can mark an existing exception as repeating after
            // construction.
            this.repeatingException = repeating;
        }
	}
}
