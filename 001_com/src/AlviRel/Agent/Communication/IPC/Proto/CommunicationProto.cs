/*
 * Defines protobuf-net message contracts for the agent's IPC channel: a request header and a
 * response header, plus argument and response bodies for profiler configuration, diagnostic
 * messages and application agent configuration. Both headers hold two required 32-bit integers in
 * fixed-width encoding, so a header's encoded length is the same for any values. The body
 * contracts use optional varint and string members with defaults, so members left at their default
 * are not written. Every class implements IExtensible, so fields with no matching member are kept
 * and written back out on re-serialization.
 */
using AlviRel.Agent.Conf;
using AlviRel.Agent.Log;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto {
    /// <summary>
    /// Both members are required and fixed32, so every serialized RequestHeader is 10 bytes: a
    /// one-byte tag plus four value bytes per field. For example, Command 3 with SizeOfMessage 200
    /// encodes to 10 bytes, and so does 0 with 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RequestHeader")]
    internal class RequestHeader : global::ProtoBuf.IExtensible
        {
            private int _cmd;
			
            /// <summary>
            /// FixedSize always writes four bytes; a varint would take 1 to 10 bytes and make the
            /// header length depend on its values.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"cmd", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            public int Command
            {
                get { return _cmd; }
                set { _cmd = value; }
            }
            private int _sizeOfMessage;
			
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"sizeOfMessage", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            public int SizeOfMessage
            {
                get { return _sizeOfMessage; }
                set { _sizeOfMessage = value; }
            }

            /// <summary>
            /// Holds fields read from the wire that match no member here, so they survive a
            /// read-then-write round trip; it is created lazily through GetExtensionObject.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
			
            /// <summary>
            /// protobuf-net calls this; with createIfMissing false it returns the current extension
            /// object, which is null if no unknown field has been stored.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

    /// <summary>
    /// Same 10-byte fixed layout as RequestHeader, with Status in field 1 where the request has
    /// Command, so both headers encode to the same length.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseHeader")]
    internal class ResponseHeader : global::ProtoBuf.IExtensible
    {
        private int _status;
	        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }
        private int _sizeOfMessage;
	        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"sizeOfMessage", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public int SizeOfMessage
        {
            get { return _sizeOfMessage; }
            set { _sizeOfMessage = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
	        
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Both members are optional, and protobuf-net omits a member equal to its DefaultValue: an
    /// instance with ProcessId 0 and AppPoolId "" serializes to zero bytes and deserializes back to
    /// those same values.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProfilerConfigurationArgs")]
    internal class ProfilerConfigurationArgs : global::ProtoBuf.IExtensible
    {
        
        private int _processId = default(int);
        /// <summary>
        /// TwosComplement is a plain varint: 100 takes one byte and 300 takes two, while any
        /// negative id takes ten because it is sign-extended to 64 bits.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ProcessId
        {
            get { return _processId; }
            set { _processId = value; }
        }
	
        /// <summary>
        /// Starts as "" rather than null, so the getter returns null only if a caller assigns null.
        /// </summary>
        private string _appPoolId = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"appPoolId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AppPoolId
        {
            get { return _appPoolId; }
            set { _appPoolId= value; }
        }


	   
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Messages and Levels are two independent repeated fields; nothing here keeps their counts
    /// equal, so code that pairs them by index cannot assume matching lengths.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendDiagnosticArgs")]
    internal class SendDiagnosticArgs : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Readonly with no setter: protobuf-net adds decoded items to this existing list, and
        /// callers add to it rather than replacing it. An empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _message = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(1, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> Messages
        {
            get { return _message; }
        }
  
        private readonly global::System.Collections.Generic.List<LogLevelType> _level = new global::System.Collections.Generic.List<LogLevelType>();
        /// <summary>
        /// Each LogLevelType is written as a varint of its numeric value, one tagged entry per
        /// element in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<LogLevelType> Levels
        {
            get { return _level; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Enabled is optional with default 0, so a response whose Enabled is 0 encodes as an empty
    /// message and decodes back to 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendDiagnosticResponse")]
    internal class SendDiagnosticResponse : global::ProtoBuf.IExtensible
        {

            private uint _enabled = default(uint);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(uint))]
            public uint Enabled
            {
                get { return _enabled; }
                set { _enabled = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
			
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

    /// <summary>
    /// Eight optional members numbered 1 to 8; as in ProfilerConfigurationArgs, only members that
    /// differ from their default (0 or "") are written, and absent strings read back as "".
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AppAgentConfigurationArgs")]
    internal class AppAgentConfigurationArgs : global::ProtoBuf.IExtensible
    {
        
        private int _processId = default(int);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ProcessId
        {
            get { return _processId; }
            set { _processId = value; }
        }
        
        private string _appDomainName = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"appDomainName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AppDomainName
        {
            get { return _appDomainName; }
            set { _appDomainName = value; }
        }
        
        private int _appDomainId = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"appDomainId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int AppDomainId
        {
            get { return _appDomainId; }
            set { _appDomainId = value; }
        }
        
        private string _appName = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"appName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AppName
        {
            get { return _appName; }
            set { _appName = value; }
        }
	
        private string _siteName = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"siteName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string SiteName
        {
            get { return _siteName; }
            set { _siteName = value; }
        }

        /// <summary>
        /// Port travels as a string, so whatever text is assigned is sent unchanged, with no
        /// numeric parsing at this layer.
        /// </summary>
        private string _port = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"port", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Port
        {
            get { return _port; }
            set { _port = value; }
        }
	
        private string _appPoolId = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"appPoolId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AppPoolId
        {
            get { return _appPoolId; }
            set { _appPoolId = value; }
        }

        private string _commandLine = "";
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"commandLine", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CommandLine
        {
            get { return _commandLine; }
            set { _commandLine = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
	        
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
