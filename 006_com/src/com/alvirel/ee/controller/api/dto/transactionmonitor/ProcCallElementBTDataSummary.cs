/*
 * Pairs a btId with an array of GUID strings, which is stored and returned by reference, and
 * exposes ALL_OTHER_CALLS as a public constant whose text equals its name.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	public class ProcCallElementBTDataSummary : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		public const string ALL_OTHER_CALLS = "ALL_OTHER_CALLS";

		private long btId;
		private string[] guidArr;

		public virtual long getBtId()
		{
			return btId;
		}

		public virtual void setBtId(long btId)
		{
			this.btId = btId;
		}

		public virtual string[] getGuidArr()
		{
			return guidArr;
		}

		public virtual void setGuidArr(string[] guidArr)
		{
			this.guidArr = guidArr;
		}
	}
}
