/*
 * Extends CallElement with one array of ProcCallElementBTData. The getter returns the stored
 * reference itself, so changes to its elements are seen by every holder of that array.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	public class ProcCallElement : CallElement
	{
		private const long serialVersionUID = 1L;

		private ProcCallElementBTData[] procCallElementBTDataArr;

		public virtual ProcCallElementBTData[] getProcCallElementBTDataArr()
		{
			return procCallElementBTDataArr;
		}

		public virtual void setProcCallElementBTDataArr(ProcCallElementBTData[] procCallElementBTDataArr)
		{
			this.procCallElementBTDataArr = procCallElementBTDataArr;
		}
	}
}
