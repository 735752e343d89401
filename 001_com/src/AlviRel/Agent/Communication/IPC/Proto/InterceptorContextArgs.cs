/*
 * Message naming one interceptor context together with a process id and a thread id, serialized
 * with protobuf-net for IPC. Each int uses ZigZag encoding, so small negative values stay short on
 * the wire. A field equal to its DefaultValue of 0 is left out when written and reads back as 0
 * when missing.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.ComponentModel;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="InterceptorContextArgs")]
	internal class InterceptorContextArgs : IExtensible
	{
		private int _interceptorContextId;
		private int _processId;
		private int _threadId;
		private IExtension extensionObject;

		public InterceptorContextArgs()
		{
		}

		[DefaultValue(0), ProtoMember(1, IsRequired=false, Name="interceptorContextId", DataFormat=DataFormat.ZigZag)]
		public int interceptorContextId
		{
			get
			{
				return this._interceptorContextId;
			}
			set
			{
				this._interceptorContextId = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="processId", DataFormat=DataFormat.ZigZag), DefaultValue(0)]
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

		[ProtoMember(3, IsRequired=false, Name="threadId", DataFormat=DataFormat.ZigZag), DefaultValue(0)]
		public int threadId
		{
			get
			{
				return this._threadId;
			}
			set
			{
				this._threadId = value;
			}
		}

		/// <summary>
		/// Hands protobuf-net a lazily created store for tags this class does not declare, so
		/// unknown fields survive a read followed by a rewrite.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
