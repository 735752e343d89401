/*
 * Holds a transaction's error data: a summary, a string-to-string map, a set of error ids and a
 * stack trace list that is created on first use. Emptiness depends only on the id set, so an
 * instance with a summary or map entries but no ids still counts as empty.
 */
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.agent.util.bounded.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class ErrorDetail
	{

		public virtual string getSummary()
		{
			return this.summary;
		}

		public virtual ADMap<string, string> getErrors()
		{
			return this.errors;
		}

		public virtual ADHashSet<long?> getErrorIds()
		{
			return this.errorIds;
		}

		public virtual bool isEmpty()
		{
			return this.errorIds.isEmpty();
		}

		private string summary;

		private ADMap<string, string> errors;

		private ADHashSet<long?> errorIds;

		private IList<StackTrace> stackTraces;

		public ErrorDetail(string summary, ADMap<string, string> errors, ADHashSet<long?> errorIds)
		{
			this.summary = summary;
			this.errors = errors;
			this.errorIds = errorIds;
		}

		/// <summary>
		/// Leaves every field null, so setErrorIds must be called before isEmpty.
		/// </summary>
		public ErrorDetail()
		{
		}

		/// <summary>
		/// Shared static instance built from empty collections.
		/// </summary>
		public static ErrorDetail EMPTY_BT_ERORR_DETAIL = new ErrorDetail("", CollectionHelper.emptySerializableMap<string, string>(), CollectionHelper.emptySerializableSet<long?>());

		/// <summary>
		/// The list is built on the first call with a bound of 40, so getStackTraces returns null
		/// until then.
		/// </summary>
		public virtual void addStackTrace(long id, string message)
		{
			if (this.stackTraces == null)
			{
				this.stackTraces = new BoundedArrayList<StackTrace>(40, "TransactionMonitoringService", "Tx-ErrorDetail-stackTraces-limit");
			}
			this.stackTraces.Add(new StackTrace(id, message));
		}

		public virtual IList<StackTrace> getStackTraces()
		{
			return this.stackTraces;
		}

		public virtual void setSummary(string summary)
		{
			this.summary = summary;
		}

		public virtual void setErrors(ADMap<string, string> errorMap)
		{
			this.errors = errorMap;
		}

		public virtual void setErrorIds(ADHashSet<long?> errorIds)
		{
			this.errorIds = errorIds;
		}
	}

}
