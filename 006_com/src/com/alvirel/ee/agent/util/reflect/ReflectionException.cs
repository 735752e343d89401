using System;

namespace com.alvirel.ee.agent.util.reflect
{
	/// <summary>
	/// A marker class.  Callers can choose to discard a failure marked
	/// appropriately using this class.
	/// </summary>
	public class ReflectionException : Exception
	{
		/// <summary>
		/// Only the (string, bool) constructor sets this, so every other constructor yields an
		/// exception that isReal reports as a real failure.
		/// </summary>
		private bool cached = false;

		/// <summary>
		/// Default constructor
		/// </summary>
		public ReflectionException() : base()
		{
		}

		/// <summary>
		/// Sets the reason, but sets cached status to false
		/// </summary>
		/// <param name="s"> why we failed, from the caller's perspective.
		/// </param>
		public ReflectionException(string s) : base(s)
		{
		}


		/// <summary>
		/// create a revlextion exception from another
		/// </summary>
		/// <param name="s"> why we failed, from the caller's perspective.
		/// </param>
		/// <param name="throwable"> Exception being chained. </param>
		public ReflectionException(string s, Exception throwable) : base(s, throwable)
		{
		}


		/// <summary>
		/// create a revlextion exception from another
		/// </summary>
		/// <param name="throwable"> Exception whose message is used. </param>
		public ReflectionException(Exception throwable) : base(throwable.Message)
		{
		}


		/// <summary>
		/// Sets the reason & the status as specified.
		/// </summary>
		/// <param name="s"> why?
		/// </param>
		/// <param name="cached"> is the status cached?
		/// </param>
		public ReflectionException(string s, bool cached) : base(s)
		{
			// Passing true marks the failure as one already seen and cached, so callers may
			// discard it instead of reporting it.
			this.cached = cached;
		}

		/// <summary>
		/// Has this error condition been already seen and cached by us, i.e, in the
		/// case of a resource not available.
		/// </summary>
		/// <returns> true, if we have cached the failure status </returns>
		public virtual bool isCached()
		{
			return cached;
		}

		/// <summary>
		/// Check to see if this was a real, reported exception, that we did not catch
		/// and cache. If it is real, the caller may decide to report the error.
		/// </summary>
		/// <returns> true, if this was NOT cached, i.e. a real reported error. </returns>
		public virtual bool isReal()
		{
			// Always the inverse of isCached; the two never agree.
			return !cached;
		}
	} // end class ReflectionException
}
