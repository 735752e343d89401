/*
 * Holds one allocation record: btID, btSnapGUID, an int count and a long totalSize. Each value is
 * set and read through its own get/set pair with no checks, and defaults to zero or null.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	public class ProcAllocationElemBTData : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private long btID;

	 	private string btSnapGUID;

		private int count;

		/// <summary>
		/// Typed long rather than int like count, so it can hold totals beyond the int range.
		/// </summary>
		private long totalSize;

		public virtual long getBtID()
		{
			return btID;
		}

		public virtual void setBtID(long btID)
		{
			this.btID = btID;
		}

		public virtual string getBtSnapGUID()
		{
			return btSnapGUID;
		}

		public virtual void setBtSnapGUID(string btSnapGUID)
		{
			this.btSnapGUID = btSnapGUID;
		}

		public virtual int getCount()
		{
			return count;
		}

		public virtual void setCount(int count)
		{
			this.count = count;
		}

		public virtual long getTotalSize()
		{
			return totalSize;
		}

		public virtual void setTotalSize(long totalSize)
		{
			this.totalSize = totalSize;
		}
	}
}
