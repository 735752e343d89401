/*
 * Exception that can carry a correlation header and the segment that was to be appended to it.
 * Only the two-string constructor stores those values; every other constructor leaves both null.
 * Callers can read them back through the getters.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	public class CorrelationHeaderOverSizedException : Exception
	{
		private readonly string header;
		private readonly string segmentToAppend;

		/// <summary>
		/// Calls base() with no message, so Message holds the default text and not the header.
		/// </summary>
		public CorrelationHeaderOverSizedException(string header, string segmentToAppend) : base()
		{
			this.header = header;
			this.segmentToAppend = segmentToAppend;
		}

		public CorrelationHeaderOverSizedException()
		{
			this.header = null;
			this.segmentToAppend = null;
		}

		public CorrelationHeaderOverSizedException(string s) : base(s)
		{
			this.header = null;
			this.segmentToAppend = null;
		}

		public CorrelationHeaderOverSizedException(string s, Exception throwable) : base(s, throwable)
		{
			this.header = null;
			this.segmentToAppend = null;
		}

		/// <summary>
		/// The null-conditional makes a null inner exception give a null message instead of a
		/// NullReferenceException.
		/// </summary>
		public CorrelationHeaderOverSizedException(Exception throwable) : base(throwable?.Message, throwable)
		{
			this.header = null;
			this.segmentToAppend = null;
		}
		
		public virtual string getHeader()
		{
			return header;
		}

		public virtual string getSegmentToAppend()
		{
			return segmentToAppend;
		}
	}
}
