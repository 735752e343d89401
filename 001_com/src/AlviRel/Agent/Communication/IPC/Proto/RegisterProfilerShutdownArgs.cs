/*
 * Request holding only a process id, serialized with protobuf-net using ZigZag encoding.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.ComponentModel;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="RegisterProfilerShutdownArgs")]
	internal class RegisterProfilerShutdownArgs : IExtensible
	{
		private int _processId;
		private IExtension extensionObject;

		public RegisterProfilerShutdownArgs()
		{
		}

		/// <summary>
		/// A process id of 0 equals the DefaultValue and is therefore not written; a missing field
		/// reads back as 0.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="processId", DataFormat=DataFormat.ZigZag), DefaultValue(0)]
		public int processId
		{
			get
			{
				return this._processId;
			}
			set
			{
				this._processId = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
