using System;
using System.Linq;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	/// <summary>
	/// This class encapsulates the most essential information we care about when analyzing snapshots and doing analytics.
	/// </summary>
	public abstract class StringError : AErrorObject
	{
		/// <summary>
		/// Long form of this error (e.g. stack trace, message, payload...)
		/// </summary>
		protected internal string key;

		/// <summary>
		/// Short form of this error (e.g. exception name or http status code)
		/// </summary>
		protected internal string name;

		/// <summary>
		/// Cached summary string </summary>
		/// <seealso cref= #getSummary() </seealso>
		protected internal string summary;

		/// <summary>
		/// Cached error key, created on first request.
		/// </summary>
		private ErrorKey errorKey;

		/// <summary>
		/// Optional prefix prepended to the summary by wrapping errors.
		/// </summary>
		internal string prefix;

		/// <summary>
		/// Returns the short description of this error.  To improve analytics in the Controller, we will perform
		/// some basic string clustering on the result of this method to create natural error categories.
		/// As such, it is important that the output of this method does not contain variable data (e.g., transaction guids).
		/// </summary>
		/// <returns> a string </returns>
		public abstract override string getSummary();

		/// <summary>
		/// {@inheritDoc}
		/// 
		/// If no error key was provided, a best effort approach is taken to construct one from the cause if the cause is
		/// of type ProxyErrorObject, allowing for error coalescing in the controller across agent and server applications.
		/// </summary>
		protected internal StringError(object cause) : base(cause)
		{
			// For StringErrorObjects, it is often easier to implement getUniqueKeyString than getErrorKey, so this
			// constructor takes a different parameter. However, the latter is more descriptive of the semantic meaning of
			// an error key. The entire point of an error key is to have a small string that uniquely identifies an error.
			if (key == null && cause is ProxyErrorObject)
			{
				// if we did not get an error key, use the hard coded key of the proxy error
				key = ((ProxyErrorObject) cause).getKeyForEventDetail();
			}
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override ErrorKey getErrorKey()
		{
			// The key object is built once and cached, so a later change to key is not reflected
			// in it.
			if (errorKey == null)
			{
				errorKey = new StringErrorKey(key);
			}
			return errorKey;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override string getUniqueKeyString()
		{
			// May be null when no key was set and the cause was not a ProxyErrorObject.
			return key;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override string getEventSummary()
		{
			return this.getSummary();
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override string getEventDetail()
		{
			// Detail and summary are the same text for string errors, so both change together.
			return this.getSummary();
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override string getKeyForEventDetail()
		{
			return getUniqueKeyString();
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override string getDisplayName()
		{
			return name;
		}

		/// <summary>
		/// {@inheritDoc}
		/// </summary>
		public override bool matchName(string name)
		{
			// Throws if name was never set; comparison is exact and case-sensitive.
			return this.name.Equals(name);
		}
	}

}
