/*
 * An exception for response read failures; the cause-only constructor copies just the cause's
 * message and attaches no inner exception.
 */
namespace com.alvirel.ee.rest {

	using System;

	internal class ResponseReadException : Exception {
		private const long serialVersionUID = 1L;

		public ResponseReadException(string s) : base (s)
		{
		}

		public ResponseReadException(string s, Exception throwable) : base (s, throwable)
		{
		}

		public ResponseReadException(Exception throwable) : base (throwable.Message)
		{
		}
	}
}
