using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using AlviRel.ProtoBufNet;
using alvirel.pb;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Protobuf message with an optional timestamp (field 2) and repeated name-value pairs (field
    /// 3); no field 1 is declared here.
    /// </summary>
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name=@"NodeProperties")]
    internal class NodeProperties : global::AlviRel.ProtoBufNet.IExtensible
    {
	    public NodeProperties() {}
	    private long? _timestamp;
        [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = false, Name=@"timestamp", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
        public long timestamp
        {
            // Reads 0 when unset; check timestampSpecified to tell an absent timestamp from a real
            // 0.
            get { return _timestamp ?? default(long); }
            set { _timestamp = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool timestampSpecified
        {
            get { return _timestamp != null; }
            // Changes state only when the flag disagrees: setting true on an unset value stores 0,
            // setting false clears it, so an explicit zero survives.
            set { if(value == (_timestamp==null)) _timestamp = value ? this.timestamp : (long?)null; }
        }
        /// <summary>
        /// The serializer calls this by name, so a timestamp is written only when one was set.
        /// </summary>
        private bool ShouldSerializetimestamp() { return timestampSpecified; }
        private void ResetTimestamp() { timestampSpecified = false; }

        /// <summary>
        /// Read-only and created up front, so the list is never null; an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _nameValuePairs = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
        [global::AlviRel.ProtoBufNet.ProtoMember(3, Name=@"nameValuePairs", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> nameValuePairs
        {
            get { return _nameValuePairs; }
        }

  private global::AlviRel.ProtoBufNet.IExtension extensionObject;
        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
