using System;
using AlviRel.ProtoBufNet;
using System.ComponentModel;
using System.Collections.Generic;
namespace AlviRel.Agent.Communication.IPC.proto
{

	[global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name=@"RequestHeader")]
	internal sealed partial class RequestHeader : global::AlviRel.ProtoBufNet.IExtensible
	{
		public RequestHeader() {}
		
		private int _cmd;
		/// <summary>
		/// FixedSize writes a fixed32, which is always 4 bytes whatever the value.
		/// </summary>
		[global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = true, Name=@"cmd", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.FixedSize)]
		public int cmd
		{
			get { return _cmd; }
			set { _cmd = value; }
		}
		private int _sizeOfMessage;
		/// <summary>
		/// Both header fields are fixed 4-byte values with one-byte tags (fields 1 and 2), so an
		/// encoded header is always 10 bytes. A reader can fetch exactly that much before reading
		/// sizeOfMessage bytes of body.
		/// </summary>
		[global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = true, Name=@"sizeOfMessage", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.FixedSize)]
		public int sizeOfMessage
		{
			get { return _sizeOfMessage; }
			set { _sizeOfMessage = value; }
		}

		private AlviRel.ProtoBufNet.IExtension extensionObject;
		global::AlviRel.ProtoBufNet.IExtension AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name=@"ResponseHeader")]
	internal sealed partial class ResponseHeader : global::AlviRel.ProtoBufNet.IExtensible
	{
		public ResponseHeader() {}
		
		private int _status;
		/// <summary>
		/// This has the same fixed layout as RequestHeader: a 10-byte header where status takes the
		/// place of cmd.
		/// </summary>
		[global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = true, Name=@"status", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.FixedSize)]
		public int status
		{
			get { return _status; }
			set { _status = value; }
		}
		private int _sizeOfMessage;
		[global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = true, Name=@"sizeOfMessage", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.FixedSize)]
		public int sizeOfMessage
		{
			get { return _sizeOfMessage; }
			set { _sizeOfMessage = value; }
		}

		private AlviRel.ProtoBufNet.IExtension extensionObject;
		global::AlviRel.ProtoBufNet.IExtension AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name=@"ProfilerConfigurationArgs")]
	internal sealed partial class ProfilerConfigurationArgs : global::AlviRel.ProtoBufNet.IExtensible
	{
		public ProfilerConfigurationArgs() {}
		
		/// <summary>
		/// A value of 0 matches the declared default and is not written, so 0 and "not set" look
		/// the same to the reader.
		/// </summary>
		private int _processId = default(int);
		[global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name=@"processId", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int processId
		{
			get { return _processId; }
			set { _processId = value; }
		}
		/// <summary>
		/// Starts as "" rather than null. Because "" is the declared default, an empty id is left
		/// out of the output and reads back as "".
		/// </summary>
		private string _appPoolId = "";
		[global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = false, Name=@"appPoolId", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string appPoolId
		{
			get { return _appPoolId; }
			set { _appPoolId = value; }
		}

		private AlviRel.ProtoBufNet.IExtension extensionObject;
		global::AlviRel.ProtoBufNet.IExtension AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name=@"SendDiagnosticArgs")]
	internal sealed partial class SendDiagnosticArgs : global::AlviRel.ProtoBufNet.IExtensible
	{
		public SendDiagnosticArgs() {}
		
		/// <summary>
		/// Repeated field: decoding appends messages in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<string> _message = new global::System.Collections.Generic.List<string>();
		[global::AlviRel.ProtoBufNet.ProtoMember(1, Name=@"message", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
		public global::System.Collections.Generic.List<string> message
		{
			get { return _message; }
		}
  
		/// <summary>
		/// This is an independent repeated field. Nothing here makes its length equal to the length
		/// of message.
		/// </summary>
		private readonly global::System.Collections.Generic.List<AlviRel.Agent.Conf.LogLevelType> _level = new global::System.Collections.Generic.List<AlviRel.Agent.Conf.LogLevelType>();
		[global::AlviRel.ProtoBufNet.ProtoMember(2, Name=@"level", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<AlviRel.Agent.Conf.LogLevelType> level
		{
			get { return _level; }
		}
  
		private AlviRel.ProtoBufNet.IExtension extensionObject;
		global::AlviRel.ProtoBufNet.IExtension AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}
