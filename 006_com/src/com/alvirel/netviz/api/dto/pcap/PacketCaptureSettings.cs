/*
 * Bundles capture limits, local storage settings, optional remote server settings, a
 * remote-storage flag and a file name prefix into one serializable value, along with a pcap id and
 * the created and modified times and users. Equality and hashing cover every field, the id and
 * audit fields included, so two otherwise identical configurations saved at different times are
 * unequal. Nested settings are compared through their own value-based Equals. The capture
 * settings, storage settings and prefix must be non-null when set through the setters or the
 * three- and ten-argument constructors. The remote server settings and the audit strings may be
 * null.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.netviz.api.dto.pcap
{
	public class PacketCaptureSettings : RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		private CaptureSettings captureSettings;

		private StorageSettings storageSettings;

		private RemoteServerSettings remoteServerSettings;

		/// <summary>
		/// This flag is kept separately from remoteServerSettings: setting it to false does not
		/// clear the remote settings, and both take part in equality.
		/// </summary>
		private bool remoteStorageEnabled;

		private string fileNamePrefix;

		/// <summary>
		/// The created and modified times are plain longs whose unit is chosen by callers; nothing
		/// here checks that modifiedOn is not earlier than createdOn.
		/// </summary>
		private long createdOn;

		private long modifiedOn;

		private string createdBy;

		private string modifiedBy;

		/// <summary>
		/// -1 marks settings that have no id yet; only setPcapId and the ten-argument constructor
		/// change it.
		/// </summary>
		private long pcapId = -1L;

		public virtual long getPcapId()
		{
			return pcapId;
		}

		public virtual CaptureSettings getCaptureSettings()
		{
			return captureSettings;
		}

		public virtual StorageSettings getStorageSettings()
		{
			return storageSettings;
		}

		public virtual RemoteServerSettings getRemoteServerSettings()
		{
			return remoteServerSettings;
		}

		public virtual bool isRemoteStorageEnabled()
		{
			return remoteStorageEnabled;
		}

		public virtual string getFileNamePrefix()
		{
			return fileNamePrefix;
		}

		public virtual long getCreatedOn()
		{
			return createdOn;
		}

		public virtual long getModifiedOn()
		{
			return modifiedOn;
		}

		public virtual string getCreatedBy()
		{
			return createdBy;
		}

		public virtual string getModifiedBy()
		{
			return modifiedBy;
		}

		public virtual void setPcapId(long pcapId)
		{
			this.pcapId = pcapId;
		}

		public virtual void setCaptureSettings(CaptureSettings captureSettings)
		{
			if (captureSettings == null)
			{
				throw new System.NullReferenceException("captureSettings");
			}
			this.captureSettings = captureSettings;
		}

		public virtual void setStorageSettings(StorageSettings storageSettings)
		{
			if (storageSettings == null)
			{
				throw new System.NullReferenceException("storageSettings");
			}
			this.storageSettings = storageSettings;
		}

		public virtual void setRemoteServerSettings(RemoteServerSettings remoteServerSettings)
		{
			// This setter has no null check, unlike the capture and storage setters, so passing
			// null clears the remote settings.
			this.remoteServerSettings = remoteServerSettings;
		}

		public virtual void setRemoteStorageEnabled(bool remoteStorageEnabled)
		{
			this.remoteStorageEnabled = remoteStorageEnabled;
		}

		public virtual void setFileNamePrefix(string fileNamePrefix)
		{
			if (fileNamePrefix == null)
			{
				throw new System.NullReferenceException("fileNamePrefix");
			}
			this.fileNamePrefix = fileNamePrefix;
		}

		public virtual void setCreatedOn(long createdOn)
		{
			this.createdOn = createdOn;
		}

		public virtual void setModifiedOn(long modifiedOn)
		{
			this.modifiedOn = modifiedOn;
		}

		public virtual void setCreatedBy(string createdBy)
		{
			this.createdBy = createdBy;
		}

		public virtual void setModifiedBy(string modifiedBy)
		{
			this.modifiedBy = modifiedBy;
		}

		public override bool Equals(object o)
		{
			if (o == this)
			{
				return true;
			}
			if (!(o is PacketCaptureSettings))
			{
				return false;
			}
			PacketCaptureSettings other = (PacketCaptureSettings) o;
			if (!other.canEqual(this))
			{
				return false;
			}
			// The id is compared first, so instances with different ids are unequal even when all
			// of their settings match.
			if (this.getPcapId() != other.getPcapId())
			{
				return false;
			}
			object thisCaptureSettings = this.getCaptureSettings();
			object otherCaptureSettings = other.getCaptureSettings();
			// This delegates to CaptureSettings.Equals, which compares duration and size by value
			// rather than by reference.
			if (thisCaptureSettings == null ? otherCaptureSettings != null : !thisCaptureSettings.Equals(otherCaptureSettings))
			{
				return false;
			}
			object thisStorageSettings = this.getStorageSettings();
			object otherStorageSettings = other.getStorageSettings();
			if (thisStorageSettings == null ? otherStorageSettings != null : !thisStorageSettings.Equals(otherStorageSettings))
			{
				return false;
			}
			object thisRemoteServerSettings = this.getRemoteServerSettings();
			object otherRemoteServerSettings = other.getRemoteServerSettings();
			// Two null remote settings count as equal; a null on only one side does not.
			if (thisRemoteServerSettings == null ? otherRemoteServerSettings != null : !thisRemoteServerSettings.Equals(otherRemoteServerSettings))
			{
				return false;
			}
			if (this.isRemoteStorageEnabled() != other.isRemoteStorageEnabled())
			{
				return false;
			}
			object thisFileNamePrefix = this.getFileNamePrefix();
			object otherFileNamePrefix = other.getFileNamePrefix();
			if (thisFileNamePrefix == null ? otherFileNamePrefix != null : !thisFileNamePrefix.Equals(otherFileNamePrefix))
			{
				return false;
			}
			// The audit times take part in equality, so updating modifiedOn alone makes an
			// instance unequal to its earlier state.
			if (this.getCreatedOn() != other.getCreatedOn())
			{
				return false;
			}
			if (this.getModifiedOn() != other.getModifiedOn())
			{
				return false;
			}
			object thisCreatedBy = this.getCreatedBy();
			object otherCreatedBy = other.getCreatedBy();
			if (thisCreatedBy == null ? otherCreatedBy != null : !thisCreatedBy.Equals(otherCreatedBy))
			{
				return false;
			}
			object thisModifiedBy = this.getModifiedBy();
			object otherModifiedBy = other.getModifiedBy();
			if (thisModifiedBy == null ? otherModifiedBy != null : !thisModifiedBy.Equals(otherModifiedBy))
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is PacketCaptureSettings;
		}

		public override int GetHashCode()
		{
			int PRIME = 59;
			int result = 1;
			long pcapIdValue = this.getPcapId();
			result = result * PRIME + (int)((long)((ulong)pcapIdValue >> 32) ^ pcapIdValue);
			object captureSettingsValue = this.getCaptureSettings();
			result = result * PRIME + (captureSettingsValue == null ? 0 : captureSettingsValue.GetHashCode());
			object storageSettingsValue = this.getStorageSettings();
			result = result * PRIME + (storageSettingsValue == null ? 0 : storageSettingsValue.GetHashCode());
			object remoteServerSettingsValue = this.getRemoteServerSettings();
			// The flag adds 79 when true and 97 when false, so toggling it changes the hash even
			// when every other field stays the same.
			result = (result * PRIME + (remoteServerSettingsValue == null ? 0 : remoteServerSettingsValue.GetHashCode())) * PRIME + (this.isRemoteStorageEnabled() ? 79 : 97);
			object fileNamePrefixValue = this.getFileNamePrefix();
			result = result * PRIME + (fileNamePrefixValue == null ? 0 : fileNamePrefixValue.GetHashCode());
			long createdOnValue = this.getCreatedOn();
			// Longs are folded to 32 bits by XORing their high and low halves, as is done for
			// pcapId.
			result = result * PRIME + (int)((long)((ulong)createdOnValue >> 32) ^ createdOnValue);
			long modifiedOnValue = this.getModifiedOn();
			result = result * PRIME + (int)((long)((ulong)modifiedOnValue >> 32) ^ modifiedOnValue);
			object createdByValue = this.getCreatedBy();
			result = result * PRIME + (createdByValue == null ? 0 : createdByValue.GetHashCode());
			object modifiedByValue = this.getModifiedBy();
			return result * PRIME + (modifiedByValue == null ? 0 : modifiedByValue.GetHashCode());
		}

		public override string ToString()
		{
			// Null nested settings print as empty text through ?. and string concatenation; the
			// prefix and user strings are written as they are.
			return "PacketCaptureSettings(pcapId=" + this.getPcapId() + ", captureSettings=" + this.getCaptureSettings()?.ToString() + ", storageSettings=" + this.getStorageSettings()?.ToString() + ", remoteServerSettings=" + this.getRemoteServerSettings()?.ToString() + ", remoteStorageEnabled=" + this.isRemoteStorageEnabled() + ", fileNamePrefix=" + this.getFileNamePrefix() + ", createdOn=" + this.getCreatedOn() + ", modifiedOn=" + this.getModifiedOn() + ", createdBy=" + this.getCreatedBy() + ", modifiedBy=" + this.getModifiedBy() + ")";
		}

		public PacketCaptureSettings()
		{
		}

		/// <summary>
		/// This leaves pcapId at -1, remote storage off, and the remote settings and audit fields
		/// at their defaults; every null check runs before any field is written.
		/// </summary>
		public PacketCaptureSettings(CaptureSettings captureSettings, StorageSettings storageSettings, string fileNamePrefix)
		{
			if (captureSettings == null)
			{
				throw new System.NullReferenceException("captureSettings");
			}
			if (storageSettings == null)
			{
				throw new System.NullReferenceException("storageSettings");
			}
			if (fileNamePrefix == null)
			{
				throw new System.NullReferenceException("fileNamePrefix");
			}
			this.captureSettings = captureSettings;
			this.storageSettings = storageSettings;
			this.fileNamePrefix = fileNamePrefix;
		}

		/// <summary>
		/// Unlike the three-argument constructor, this one performs no null checks, so any of its
		/// references may be stored as null, and later equality and hashing treat them as plain
		/// nulls.
		/// </summary>
		public PacketCaptureSettings(CaptureSettings captureSettings, StorageSettings storageSettings, bool remoteStorageEnabled, string fileNamePrefix)
		{
			this.captureSettings = captureSettings;
			this.storageSettings = storageSettings;
			this.remoteStorageEnabled = remoteStorageEnabled;
			this.fileNamePrefix = fileNamePrefix;
		}

		/// <summary>
		/// This is the only constructor that sets pcapId and the audit fields. A null capture
		/// setting, storage setting or prefix throws before any field is assigned.
		/// </summary>
		public PacketCaptureSettings(long pcapId, CaptureSettings captureSettings, StorageSettings storageSettings, RemoteServerSettings remoteServerSettings, bool remoteStorageEnabled, string fileNamePrefix, long createdOn, long modifiedOn, string createdBy, string modifiedBy)
		{
			if (captureSettings == null)
			{
				throw new System.NullReferenceException("captureSettings");
			}
			if (storageSettings == null)
			{
				throw new System.NullReferenceException("storageSettings");
			}
			if (fileNamePrefix == null)
			{
				throw new System.NullReferenceException("fileNamePrefix");
			}
			this.pcapId = pcapId;
			this.captureSettings = captureSettings;
			this.storageSettings = storageSettings;
			this.remoteServerSettings = remoteServerSettings;
			this.remoteStorageEnabled = remoteStorageEnabled;
			this.fileNamePrefix = fileNamePrefix;
			this.createdOn = createdOn;
			this.modifiedOn = modifiedOn;
			this.createdBy = createdBy;
			this.modifiedBy = modifiedBy;
		}
	}

}
