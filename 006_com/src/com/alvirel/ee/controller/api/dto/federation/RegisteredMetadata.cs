/*
 * Holds an immutable pairing of an UnregisteredMetadataKey with the numeric id it was registered
 * under. Equality covers both fields, so instances can serve as map keys or set members.
 */
namespace com.alvirel.ee.controller.api.dto.federation
{

	public class RegisteredMetadata : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private readonly UnregisteredMetadataKey unregisteredMetadataKey;
		private readonly long registeredId;

		public RegisteredMetadata(UnregisteredMetadataKey unregisteredMetadataKey, long registeredId)
		{
			this.unregisteredMetadataKey = unregisteredMetadataKey;
			this.registeredId = registeredId;
		}

		public virtual UnregisteredMetadataKey getUnregisteredMetadataKey()
		{
			return unregisteredMetadataKey;
		}

		public virtual long getRegisteredId()
		{
			return registeredId;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// Comparing GetType exactly means an instance never equals an instance of a subclass,
			// even when the fields match.
			if (o == null || GetType() != o.GetType())
			{
				return false;
			}

			RegisteredMetadata that = (RegisteredMetadata)o;

			if (registeredId != that.registeredId)
			{
				return false;
			}
			// A null key equals only another null key. This matches GetHashCode, which hashes a
			// null key as 0.
			if (unregisteredMetadataKey == null)
			{
				return that.unregisteredMetadataKey == null;
			}
			return unregisteredMetadataKey.Equals(that.unregisteredMetadataKey);
		}


		public override int GetHashCode()
		{
			int result = unregisteredMetadataKey != null ? unregisteredMetadataKey.GetHashCode() : 0;
			// Folds the 64-bit id into 32 bits by XOR-ing its high and low halves. The ulong cast
			// makes the shift unsigned, so negative ids don't sign-extend. For example, id
			// 0x100000002 XORs to 0x100000003, which truncates to 3.
			result = 31 * result + (int)(registeredId ^ ((long)((ulong)registeredId >> 32)));
			return result;
		}

		public override string ToString()
		{
			return "RegisteredMetadata{" + "unregisteredMetadataKey=" + unregisteredMetadataKey + ", registeredId=" + registeredId + '}';
		}
	}

}
