/*
 * Holds the parameters for a transient URL operation: session and operation ids plus an array of
 * StringMatch filters. The constructor and setter store the array reference, and the getter
 * returns that same array, so changes made on either side are shared. With the default constructor
 * the filters stay null.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transientoperations
{
	using Serializable = AlviRel.Utils.Wrappers.Serializable;
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;


	public class TransientBTURLConfig : ITransientOperationParameters, RalbevelSerializable, Serializable
	{
        private const long serialVersionUID = 1L;

		//session parameters
		private string transientSessionOpId;
		private string transientSessionId;

		//list of filters
		private StringMatch[] filters;

		public TransientBTURLConfig()
		{
		}

		/// <summary>
		/// The operation id comes before the session id here; both are strings, so an argument swap
		/// would compile.
		/// </summary>
		public TransientBTURLConfig(string transientSessionOpId, string transientSessionId, StringMatch[] filters)
		{
			this.transientSessionOpId = transientSessionOpId;
			this.transientSessionId = transientSessionId;
			this.filters = filters;
		}

		public virtual string getTransientSessionOpId()
		{
			return transientSessionOpId;
		}

		public virtual void setTransientSessionOpId(string transientSessionOpId)
		{
			this.transientSessionOpId = transientSessionOpId;
		}

		public virtual string getTransientSessionId()
		{
			return transientSessionId;
		}

		public virtual void setTransientSessionId(string transientSessionId)
		{
			this.transientSessionId = transientSessionId;
		}

		public virtual StringMatch[] getFilters()
		{
			return filters;
		}

		public virtual void setFilters(StringMatch[] filters)
		{
			this.filters = filters;
		}
	}
}
