/*
 * Holds one call record with the same shape as ProcAllocationElemBTData, except that its long
 * value is totalTime rather than totalSize. All four fields default to zero or null and change
 * only through the setters.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	public class ProcCallElementBTData : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private long btID;

	 	private string btSnapGUID;

		private int count;

		private long totalTime;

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

		public virtual long getTotalTime()
		{
			return totalTime;
		}

		public virtual void setTotalTime(long totalTime)
		{
			this.totalTime = totalTime;
		}
	}
}
