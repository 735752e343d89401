/*
 * Exception for XML write failures.
 */
using System;

namespace com.alvirel.ee.util.xml
{
	internal class XMLWriteException : Exception
	{
		public XMLWriteException() : base()
		{
		}

		public XMLWriteException(string s) : base(s)
		{
		}

		public XMLWriteException(string s, Exception throwable) : base(s, throwable)
		{
		}

		/// <summary>
		/// Uses the wrapped exception's ToString text as the message and keeps that exception as
		/// inner; null gives a null message.
		/// </summary>
		public XMLWriteException(Exception throwable) : base(throwable == null ? null : throwable.ToString(), throwable)
		{
		}
	}

}
