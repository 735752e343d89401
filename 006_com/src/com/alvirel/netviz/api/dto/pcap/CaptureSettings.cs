/*
 * Stores a capture duration and a capture size, both -1 until set, as a serializable value with
 * equality and hashing over the two numbers. The copy constructor reads both values from another
 * instance and fails with a NullReferenceException if that instance is null.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.netviz.api.dto.pcap
{
	public class CaptureSettings : RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// -1 marks an unset value, and the default constructor leaves both fields at it; no unit
		/// is fixed in this class.
		/// </summary>
		private long duration = -1L;

		private long size = -1L;

		public virtual long getDuration()
		{
			return duration;
		}

		/// <returns> the size </returns>
		public virtual long getSize()
		{
			return size;
		}

		public virtual void setDuration(long duration)
		{
			this.duration = duration;
		}

		public virtual void setSize(long size)
		{
			this.size = size;
		}

		public override bool Equals(object o)
		{
			if (o == this)
			{
				return true;
			}
			if (!(o is CaptureSettings))
			{
				return false;
			}
			CaptureSettings other = (CaptureSettings) o;
			if (!other.canEqual(this))
			{
				return false;
			}
			if (this.getDuration() != other.getDuration())
			{
				return false;
			}
			if (this.getSize() != other.getSize())
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is CaptureSettings;
		}

		public override int GetHashCode()
		{
			int result = 1;
			long duration = this.getDuration();
			// Each long is folded to 32 bits by XORing its high and low halves. For -1 the halves
			// cancel to 0, so a default instance hashes to (1 * 59 + 0) * 59 + 0 = 3481.
			result = result * 59 + (int)((long)((ulong)duration >> 32) ^ duration);
			long size = this.getSize();
			return result * 59 + (int)((long)((ulong)size >> 32) ^ size);
		}

		public override string ToString()
		{
			return "CaptureSettings(duration=" + this.getDuration() + ", size=" + this.getSize() + ")";
		}

		public CaptureSettings()
		{
		}

		public CaptureSettings(CaptureSettings captureSettings)
		{
			this.duration = captureSettings.getDuration();
			this.size = captureSettings.getSize();
		}

		public CaptureSettings(long duration, long size)
		{
			this.duration = duration;
			this.size = size;
		}
	}

}
