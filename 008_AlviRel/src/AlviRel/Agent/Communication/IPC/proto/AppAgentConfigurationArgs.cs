/*
 * Protocol buffer message, serialized with protobuf-net, that carries a process's identity and
 * hosting details: process and app domain ids, app domain and app names, site, port, app pool and
 * command line. Every member is optional and has a DefaultValue, so the serializer writes only the
 * fields that differ from their defaults, and a reader leaves missing ones at 0 or an empty
 * string. The number in each ProtoMember is the wire tag the other end matches on, so tags must
 * not be renumbered or reused.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Contains agent data reported back to the controller.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"AppAgentConfigurationArgs")]
    internal sealed class AppAgentConfigurationArgs : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Written as a plain varint because of TwosComplement. A value of 0 equals the default and
        /// is left out of the message, so the receiver cannot tell 0 from absent.
        /// </summary>
        private int _processId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int processId
        {
            get { return _processId; }
            set { _processId = value; }
        }

        /// <summary>
        /// Starts as an empty string to match DefaultValue(""). An unset name is therefore omitted
        /// on the wire and reads back as "" rather than null.
        /// </summary>
        private string _appDomainName = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"appDomainName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string appDomainName
        {
            get { return _appDomainName; }
            set { _appDomainName = value; }
        }

        private int _appDomainId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"appDomainId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int appDomainId
        {
            get { return _appDomainId; }
            set { _appDomainId = value; }
        }

        private string _appName = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"appName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string appName
        {
            get { return _appName; }
            set { _appName = value; }
        }

        private string _siteName = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"siteName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string siteName
        {
            get { return _siteName; }
            set { _siteName = value; }
        }

        /// <summary>
        /// Carried as text, not as a number, so whatever string the sender sets is passed through
        /// unparsed.
        /// </summary>
        private string _port = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"port", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string port
        {
            get { return _port; }
            set { _port = value; }
        }

        private string _appPoolId = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"appPoolId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string appPoolId
        {
            get { return _appPoolId; }
            set { _appPoolId = value; }
        }

        private string _commandLine = "";
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"commandLine", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string commandLine
        {
            get { return _commandLine; }
            set { _commandLine = value; }
        }

        /// <summary>
        /// Holds fields read from the wire whose tags this class does not declare, so they can be
        /// kept when the message is written again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        #region IExtensible Members

        /// <summary>
        /// Delegates to protobuf-net's helper, which allocates the store into the field only when
        /// createIfMissing is true and otherwise may return null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }
}
