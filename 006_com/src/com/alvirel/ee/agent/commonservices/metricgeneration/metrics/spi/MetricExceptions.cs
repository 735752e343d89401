/*
 * Four exception types for metric errors, each passing a message and, where given, an inner
 * exception to System.Exception.
 */
using System;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi
{
	internal class MetricOverflowException : Exception
	{
		public MetricOverflowException()
		{
		}

		public MetricOverflowException(string s) : base(s)
		{
		}

		public MetricOverflowException(string s, Exception throwable) : base(s, throwable)
		{
		}

		/// <summary>
		/// Takes only the cause's message, not the cause itself, so InnerException stays null; a
		/// null argument throws NullReferenceException.
		/// </summary>
		public MetricOverflowException(Exception throwable) : base(throwable.Message)
		{
		}
	}

	internal class MetricUnavailableException : Exception
	{
		public MetricUnavailableException()
		{
		}

		public MetricUnavailableException(string s) : base(s)
		{
		}

		public MetricUnavailableException(string s, Exception throwable) : base(s, throwable)
		{
		}

		/// <summary>
		/// As with the overflow type, only the message is kept, and a null cause throws
		/// NullReferenceException.
		/// </summary>
		public MetricUnavailableException(Exception throwable) : base(throwable.Message)
		{
		}
	}

	internal sealed class MetricReporterTypeMismatchException : Exception
	{
		private const long serialVersionUID = -2878538066184438845L;

		public MetricReporterTypeMismatchException()
		{
		}

		public MetricReporterTypeMismatchException(string message, Exception cause) : base(message, cause)
		{
		}

		public MetricReporterTypeMismatchException(string message) : base(message)
		{
		}

		/// <summary>
		/// A null cause yields an empty message; otherwise the cause's full ToString text becomes
		/// the message and the cause is kept as InnerException.
		/// </summary>
		public MetricReporterTypeMismatchException(Exception cause) : base(cause == null ? "" : cause.ToString(), cause)
		{
		}

	}

	internal class InvalidMetricTypeException : Exception
	{

		private const long serialVersionUID = -7992206258336828142L;

		public InvalidMetricTypeException()
		{
		}

		public InvalidMetricTypeException(string message) : base(message)
		{
		}

		public InvalidMetricTypeException(Exception cause) : base(cause == null ? "" : cause.ToString(), cause)
		{
		}

		public InvalidMetricTypeException(string message, Exception cause) : base(message, cause)
		{
		}

	}

}
