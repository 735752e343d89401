/*
 * Holds one agent operation as a protobuf-net contract whose eight numbered members map fields 1
 * to 8 onto properties, which the serializer reads and writes through their getters and setters.
 * Optional strings and numbers sit in nullable backing fields, so "never set" can be told apart
 * from an empty string or zero. The matching ...Specified flags and the
 * ShouldSerialize.../Reset... members expose that difference to the serializer and to designers.
 * Fields the contract does not know are kept in the extension object, so a read followed by a
 * write carries them along.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AppAgentOperation")]
    internal class AppAgentOperation : ProtoBuf.IExtensible
    {
        private APersistentObject _parent;
        private string _operationName;
        private EntityDefinition _affectedEntity;
        /// <summary>
        /// Nullable so that an unset id differs from an id set to 0, even though the getter reports
        /// 0 for both.
        /// </summary>
        private long? _applicationComponentNodeId;
        private string _status;
        private long? _startTime;
        private string _description;
        /// <summary>
        /// Storage for unrecognised protobuf fields, created on demand by GetExtensionObject.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Readonly and created at construction, so properties never returns null, and protobuf-net
        /// adds deserialized entries to this same list rather than replacing it.
        /// </summary>
        private readonly List<global::alvirel.pb.Common.NameValuePair> _properties = new List<global::alvirel.pb.Common.NameValuePair>();

        public AppAgentOperation() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"operationName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string operationName
        {
            // Returns "" when unset, so callers cannot tell unset from empty through this getter;
            // operationNameSpecified tells them apart.
            get { return _operationName ?? ""; }
            set { _operationName = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool operationNameSpecified
        {
            get { return _operationName != null; }
            // Acts only when the requested state differs from the current one. True on a null
            // field stores the getter's "", so the field becomes present but empty. False on a set
            // field clears it to null. Asking for the current state changes nothing.
            set { if (value == (_operationName == null)) _operationName = value ? this.operationName : null; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"affectedEntity", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public EntityDefinition affectedEntity
        {
            get { return _affectedEntity; }
            set { _affectedEntity = value; }
        }

        /// <summary>
        /// TwosComplement writes the long as a plain varint, so small positive ids are short but a
        /// negative id takes ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"applicationComponentNodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long applicationComponentNodeId
        {
            get { return _applicationComponentNodeId ?? default(long); }
            set { _applicationComponentNodeId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool applicationComponentNodeIdSpecified
        {
            get { return _applicationComponentNodeId != null; }
        }

        [global::ProtoBuf.ProtoMember(5, Name=@"properties", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::alvirel.pb.Common.NameValuePair> properties
        {
            get { return _properties; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string status
        {
            get { return _status ?? ""; }
            set { _status = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool statusSpecified
        {
            get { return _status != null; }
            set { if (value == (_status == null)) _status = value ? this.status : null; }
        }
        /// <summary>
        /// Serializer hook: status is written only when it was assigned, even if it was assigned
        /// "".
        /// </summary>
        private bool ShouldSerializestatus() { return statusSpecified; }
        private void ResetStatus() { statusSpecified = false; }

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"startTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long startTime
        {
            get { return _startTime ?? default(long); }
            set { _startTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool startTimeSpecified
        {
            get { return _startTime != null; }
            // Example: with _startTime null, setting this to true stores 0, so a startTime of 0 is
            // then emitted; setting it to false drops the field back to null.
            set { if (value == (_startTime == null)) _startTime = value ? this.startTime : (long?)null; }
        }
        private bool ShouldSerializestartTime()
        {
            return startTimeSpecified;
        }
        private void ResetstartTime()
        {
            startTimeSpecified = false;
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string description
        {
            get { return _description ?? ""; }
            set { _description = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool descriptionSpecified
        {
            get { return _description != null; }
            set { if (value == (_description == null)) _description = value ? this.description : null; }
        }
        private bool ShouldSerializedescription() { return descriptionSpecified; }
        private void ResetDescription() { descriptionSpecified = false; }
        /// <summary>
        /// Returns the store for unknown fields, creating it only when createIfMissing is true.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
