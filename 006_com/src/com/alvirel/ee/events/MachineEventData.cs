/*
 * Represents a machine event: the shared AgentEventData fields plus a machine ID, with sub-type
 * taken into account for equality. Equals requires the exact runtime type, equal base fields,
 * matching sub-types whenever either side has one, and the same machine ID. GetHashCode mixes in
 * the same values, so equal objects hash alike.
 */
using System;
using System.Text;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.events
{
	public class MachineEventData : AgentEventData, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		private long machineID;

		public MachineEventData(long timestamp, NotificationSeverity? notificationSeverity, EventType? type, ADMap<string, string> eventDetails, string summary, long machineID) : base(timestamp, notificationSeverity, type, eventDetails, summary)
		{
			this.machineID = machineID;
		}

		/// <summary>
		/// Looks up the message text from the EventMessageBundle, then chains to the summary-based
		/// constructor.
		/// </summary>
		public MachineEventData(long timestamp, NotificationSeverity? notificationSeverity, EventType? type, ADMap<string, string> eventDetails, EventMessage? message, long machineID) : this(timestamp, notificationSeverity, type, eventDetails, EventMessageBundle.getBundle().getMessage(message), machineID)
		{
		}

		public MachineEventData() : base()
		{
		}

		public virtual long getMachineID()
		{
			return machineID;
		}

		public virtual void setMachineID(long machineID)
		{
			this.machineID = machineID;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			if (!base.Equals(o))
			{
				return false;
			}

			MachineEventData that = (MachineEventData) o;

			//If either MachineEventData is sub-typed, then compare sub-types
			//otherwise don't care about sub-types
			//i.e. (machineDown and machineUp can compare as equal)
			if ((this.getSubType() != null || that.getSubType() != null) && !object.Equals(this.getSubType(), that.getSubType()))
			{
				return false;
			}

			if (this.machineID != that.machineID)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			int result = 17;

			result = 37 * result + base.GetHashCode();
			// Folds the 64-bit ID into an int by XORing its high half into its low half: for
			// 0x100000002 this gives 0x100000003, which casts to 3.
			result = 37 * result + (int)(this.machineID ^ ((long)((ulong)this.machineID >> 32)));
			// The sub-type enters the hash only when set; Equals requires equal sub-types
			// whenever either side has one.
			if (this.getSubType() != null)
			{
				result = 37 * result + this.getSubType().GetHashCode();
			}
			return result;
		}

		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();
			if (this.getSubType() != null)
			{
				buf.Append("Event Data for Sub-Type").Append(this.getSubType()).Append("]\n");
			}
			buf.Append("Event Data for Machine ID[").Append(machineID).Append("]\n");
			// The sub-type and machine lines come first, followed by the base class's multi-line
			// dump.
			return  buf.ToString() + base.ToString();
		}
	}

}
