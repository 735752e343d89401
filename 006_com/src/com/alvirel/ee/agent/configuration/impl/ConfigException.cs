/*
 * Exception type for configuration errors, with the usual constructor forms; the wrapping form
 * keeps only the message text of the exception it gets.
 */
using com.alvirel.ee.agent.configuration.impl;
using System;

namespace com.alvirel.ee.agent.configuration.impl
{
	public class ConfigException : Exception
	{
		public ConfigException()
		{
		}

		public ConfigException(String message, Exception cause) : base(message, cause)
		{
		}

		public ConfigException(String message) : base(message)
		{
		}

		/// <summary>
		/// Only the message of throwable is copied, so the resulting exception has no inner
		/// exception.
		/// </summary>
		public ConfigException(Exception throwable) : base(throwable.Message)
		{
		}
	}
}
