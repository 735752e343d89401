/*
 * Event details that summarize an object's contents: a total size, per-name counts held as
 * name/value pairs, and an error message, all set through plain accessors on top of EventDetails.
 * The containedObjectSize field and its accessors carry the Obsolete attribute, so callers that
 * use them are flagged.
 */
using System;

namespace com.alvirel.ee.controller.api.dto
{
	[Serializable]
	internal class ObjectContentSummaryEventDetails : EventDetails
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Defaults to 0 until setTotalSize is called.
		/// </summary>
		private long totalSize;
		/// <summary>
		/// Each pair maps a name to its count; the array is stored and returned by reference.
		/// </summary>
		private NameValuePair[] containedObjectCount;
		[Obsolete]
		private NameValuePair[] containedObjectSize; //since 4.2.0 : This field is unused and is kept for backward compatibility.
		private string errorMessage;

		public virtual string getErrorMessage()
		{
			return errorMessage;
		}

		public virtual void setErrorMessage(string errorMessage)
		{
			this.errorMessage = errorMessage;
		}

		public virtual long getTotalSize()
		{
			return totalSize;
		}

		public virtual void setTotalSize(long totalSize)
		{
			this.totalSize = totalSize;
		}

		public virtual NameValuePair[] getContainedObjectCount()
		{
			return containedObjectCount;
		}

		public virtual void setContainedObjectCount(NameValuePair[] containedObjectCount)
		{
			this.containedObjectCount = containedObjectCount;
		}

        [Obsolete]
		public virtual NameValuePair[] getContainedObjectSize()
		{
			return containedObjectSize;
		}

        [Obsolete]
		public virtual void setContainedObjectSize(NameValuePair[] containedObjectSize)
		{
			this.containedObjectSize = containedObjectSize;
		}
	}
}
