/*
 * Response that carries its values as a single opaque byte array, serialized with protobuf-net.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.ComponentModel;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="PerfCounterValuesResponse")]
	internal class PerfCounterValuesResponse : IExtensible
	{
		private byte[] _values;
		private IExtension extensionObject;

		public PerfCounterValuesResponse()
		{
		}

		/// <summary>
		/// No initializer, so values stays null when the field is absent; the null DefaultValue
		/// means a null array is not written.
		/// </summary>
		[DefaultValue((string) null), ProtoMember(1, IsRequired=false, Name="values", DataFormat=DataFormat.Default)]
		public byte[] values
		{
			get
			{
				return this._values;
			}
			set
			{
				this._values = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
