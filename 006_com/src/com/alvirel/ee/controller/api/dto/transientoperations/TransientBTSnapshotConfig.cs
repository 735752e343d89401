/*
 * Holds the parameters for capturing transient BT snapshots: discovery session and operation ids,
 * a BT name, an entry point type given as a string, and a per-minute capture limit. The
 * five-argument constructor sets every field. The no-argument one leaves the strings null and the
 * limit zero. No value is validated, so a zero or negative limit is stored as given.
 */
namespace com.alvirel.ee.controller.api.dto.transientoperations
{

	using Serializable = AlviRel.Utils.Wrappers.Serializable;

	public class TransientBTSnapshotConfig : ITransientOperationParameters, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		//session parameters
		private string discoverySessionID;
		private string discoveryOperationID;

		private string btName;
		/// <summary>
		/// A plain string; this class does no conversion to or from an entry point type enum.
		/// </summary>
		private string entryPointType;
		/// <summary>
		/// Stored without range checks; a default-constructed instance holds 0.
		/// </summary>
		private int maxCapturePerMin;

		/// <summary>
		/// The two id strings come first and in session-then-operation order, so swapping them is
		/// not caught at compile time.
		/// </summary>
		public TransientBTSnapshotConfig(string discoverySessionID, string discoveryOperationID, string btName, string entryPointType, int maxCapturePerMin)
		{
			this.discoverySessionID = discoverySessionID;
			this.discoveryOperationID = discoveryOperationID;
			this.btName = btName;
			this.entryPointType = entryPointType;
			this.maxCapturePerMin = maxCapturePerMin;
		}

		public TransientBTSnapshotConfig()
		{
		}

		public virtual string getBtName()
		{
			return btName;
		}

		public virtual void setBtName(string btName)
		{
			this.btName = btName;
		}

		public virtual string getEntryPointType()
		{
			return entryPointType;
		}

		public virtual void setEntryPointType(string entryPointType)
		{
			this.entryPointType = entryPointType;
		}

		public virtual int getMaxCapturePerMin()
		{
			return maxCapturePerMin;
		}

		public virtual void setMaxCapturePerMin(int maxCapturePerMin)
		{
			this.maxCapturePerMin = maxCapturePerMin;
		}

		public virtual string getDiscoverySessionID()
		{
			return discoverySessionID;
		}

		public virtual void setDiscoverySessionID(string discoverySessionID)
		{
			this.discoverySessionID = discoverySessionID;
		}

		public virtual string getDiscoveryOperationID()
		{
			return discoveryOperationID;
		}

		public virtual void setDiscoveryOperationID(string discoveryOperationID)
		{
			this.discoveryOperationID = discoveryOperationID;
		}

		public override string ToString()
		{
			// discoverySessionID is not included in this text, while the operation id is.
			return "TransientBTSnapshotConfig{" + "discoveryOperationID='" + discoveryOperationID + '\'' + ", btName='" + btName + '\'' + ", entryPointType='" + entryPointType + '\'' + ", maxCapturePerMin=" + maxCapturePerMin + '}';
		}
	}
}
