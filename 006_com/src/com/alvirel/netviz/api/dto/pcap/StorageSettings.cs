/*
 * Holds a local path and a maximum allocated space, the space being -1 until set, as a
 * serializable value with equality and hashing over both fields. Neither the setters nor the
 * constructor check their input, so the path may be null and the space may be any int.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.netviz.api.dto.pcap
{
	public class StorageSettings : RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		private string localPath;

		/// <summary>
		/// -1 marks an unset limit, and the default constructor keeps it; the unit of the space is
		/// not fixed here.
		/// </summary>
		private int maxAllocatedSpace = -1;

		public virtual int getMaxAllocatedSpace()
		{
			return maxAllocatedSpace;
		}

		public virtual string getLocalPath()
		{
			return localPath;
		}

		public virtual void setMaxAllocatedSpace(int maxAllocatedSpace)
		{
			this.maxAllocatedSpace = maxAllocatedSpace;
		}

		public virtual void setLocalPath(string localPath)
		{
			this.localPath = localPath;
		}

		public override bool Equals(object o)
		{
			if (o == this)
			{
				return true;
			}
			if (!(o is StorageSettings))
			{
				return false;
			}
			StorageSettings other = (StorageSettings) o;
			if (!other.canEqual(this))
			{
				return false;
			}
			if (this.getMaxAllocatedSpace() != other.getMaxAllocatedSpace())
			{
				return false;
			}
			object thisLocalPath = this.getLocalPath();
			object otherLocalPath = other.getLocalPath();
			// Two null paths count as equal; a null on only one side does not.
			if (thisLocalPath == null ? otherLocalPath != null : !thisLocalPath.Equals(otherLocalPath))
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is StorageSettings;
		}

		public override int GetHashCode()
		{
			int PRIME = 59;
			// Example: a default instance gives 1 * 59 + (-1) = 58, and then 58 * 59 + 0 = 3422
			// for its null path.
			int result = 1 * PRIME + this.getMaxAllocatedSpace();
			object localPathValue = this.getLocalPath();
			return result * PRIME + (localPathValue == null ? 0 : localPathValue.GetHashCode());
		}

		public override string ToString()
		{
			return "StorageSettings(maxAllocatedSpace=" + this.getMaxAllocatedSpace() + ", localPath=" + this.getLocalPath() + ")";
		}

		public StorageSettings()
		{
		}

		public StorageSettings(int maxAllocatedSpace, string localPath)
		{
			this.maxAllocatedSpace = maxAllocatedSpace;
			this.localPath = localPath;
		}
	}

}
