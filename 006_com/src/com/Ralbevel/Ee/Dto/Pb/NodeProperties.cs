/*
 * Defines a protobuf-net message with an optional timestamp under tag 2 and a repeated list of
 * name-value pairs under tag 3. The timestamp uses a nullable backing field and a Specified
 * property so that unset and 0 differ. Unknown fields are held in a lazily created extension
 * object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using alvirel.pb;

namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NodeProperties")]
    internal class NodeProperties : global::ProtoBuf.IExtensible
    {
	    public NodeProperties() {}
	    /// <summary>
	    /// The getter reads an unset timestamp as 0; only timestampSpecified tells it apart from a
	    /// stored 0.
	    /// </summary>
	    private long? _timestamp;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long timestamp
        {
            get { return _timestamp ?? default(long); }
            set { _timestamp = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool timestampSpecified
        {
            get { return _timestamp != null; }
            set { if(value == (_timestamp==null)) _timestamp = value ? this.timestamp : (long?)null; }
        }
        private bool ShouldSerializetimestamp() { return timestampSpecified; }
        private void ResetTimestamp() { timestampSpecified = false; }

        /// <summary>
        /// Created with the object and exposed without a setter, so it is never null and both the
        /// deserializer and callers add to it in place; an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _nameValuePairs = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
        [global::ProtoBuf.ProtoMember(3, Name=@"nameValuePairs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> nameValuePairs
        {
            get { return _nameValuePairs; }
        }

  private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
