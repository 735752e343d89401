/*
 * Exception for XML parse failures, with the usual message and inner-exception constructors.
 */
using System;

namespace com.alvirel.ee.util.xml
{
	internal class XMLParseException : Exception
	{
		public XMLParseException() : base()
		{
		}

		public XMLParseException(string message) : base(message)
		{
		}

		public XMLParseException(string message, Exception cause) : base(message, cause)
		{
		}

		/// <summary>
		/// Takes only the given exception's message and does not keep that exception as the inner
		/// exception.
		/// </summary>
		public XMLParseException(Exception throwable) : base(throwable.Message)
		{
		}
	}

}
