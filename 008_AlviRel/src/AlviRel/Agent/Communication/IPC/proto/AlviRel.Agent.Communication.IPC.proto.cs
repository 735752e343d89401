/*
 * Defines the protobuf-net message contracts for the agent's IPC channel: a request header and a
 * response header, each carrying a code and a message size, plus argument messages for profiler
 * configuration and for sending diagnostics. The headers use fixed-size fields, so their encoded
 * length does not depend on their values, while the argument messages use variable-length
 * encodings and optional defaults. Every type keeps an extension object, so unknown fields read
 * from the stream survive a later write.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Collections.Generic;
namespace AlviRel.Agent.Communication.IPC.proto
{

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestHeader")]
	internal sealed partial class RequestHeader : global::ProtoBuf.IExtensible
	{
		public RequestHeader() {}
		
		private int _cmd;
		/// <summary>
		/// Both header fields are required and fixed32-encoded, so a header always encodes to 10
		/// bytes: one tag byte plus four value bytes per field. For example, cmd 7 and
		/// sizeOfMessage 300 still give 5 + 5 bytes, and negative values take the same four bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"cmd", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		public int cmd
		{
			get { return _cmd; }
			set { _cmd = value; }
		}
		private int _sizeOfMessage;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"sizeOfMessage", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		public int sizeOfMessage
		{
			get { return _sizeOfMessage; }
			set { _sizeOfMessage = value; }
		}

		/// <summary>
		/// Holds fields read from the wire that this contract does not declare; protobuf-net
		/// creates it lazily through GetExtensionObject only when createIfMissing is true, and
		/// writes its contents back on serialization.
		/// </summary>
		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseHeader")]
	internal sealed partial class ResponseHeader : global::ProtoBuf.IExtensible
	{
		public ResponseHeader() {}
		
		private int _status;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		public int status
		{
			get { return _status; }
			set { _status = value; }
		}
		private int _sizeOfMessage;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"sizeOfMessage", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		public int sizeOfMessage
		{
			get { return _sizeOfMessage; }
			set { _sizeOfMessage = value; }
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProfilerConfigurationArgs")]
	internal sealed partial class ProfilerConfigurationArgs : global::ProtoBuf.IExtensible
	{
		public ProfilerConfigurationArgs() {}
		
		private int _processId = default(int);
		/// <summary>
		/// Written as a plain varint and skipped when it equals the default 0, so a reader cannot
		/// tell 0 from absent; 300 encodes as two bytes, while a negative id takes ten.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int processId
		{
			get { return _processId; }
			set { _processId = value; }
		}
		/// <summary>
		/// Starts as an empty string rather than null, and an empty value matches the declared
		/// default, so it is not written.
		/// </summary>
		private string _appPoolId = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"appPoolId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string appPoolId
		{
			get { return _appPoolId; }
			set { _appPoolId = value; }
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendDiagnosticArgs")]
	internal sealed partial class SendDiagnosticArgs : global::ProtoBuf.IExtensible
	{
		public SendDiagnosticArgs() {}
		
		/// <summary>
		/// Get-only list that deserialization appends to, so reading into an existing instance adds
		/// entries rather than replacing them; message and level are stored independently and their
		/// counts are not compared here.
		/// </summary>
		private readonly global::System.Collections.Generic.List<string> _message = new global::System.Collections.Generic.List<string>();
		[global::ProtoBuf.ProtoMember(1, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<string> message
		{
			get { return _message; }
		}
  
		private readonly global::System.Collections.Generic.List<AlviRel.Agent.Conf.LogLevelType> _level = new global::System.Collections.Generic.List<AlviRel.Agent.Conf.LogLevelType>();
		[global::ProtoBuf.ProtoMember(2, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<AlviRel.Agent.Conf.LogLevelType> level
		{
			get { return _level; }
		}
  
		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}
