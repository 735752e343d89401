/*
 * Carries a set of node properties as a protobuf-net message: an optional 64-bit timestamp (field
 * 2) and a repeated list of name/value pairs (field 3). The timestamp uses the nullable-backing
 * pattern: a getter that falls back to 0, plus a Specified flag that serializers consult before
 * writing it. The list is created once and exposed without a setter, so deserialization and
 * callers both add items to that same instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using ProtoBuf;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable, ProtoContract(Name="NodeProperties")]
	internal class NodeProperties : IExtensible
	{
		public NodeProperties()
		{
		}

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public  long timestamp
        {
            get { return System.Convert.ToInt64(_timestamp ?? default(long)); }
            set { _timestamp = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool timestampSpecified
        {
            get { return _timestamp != null; }
            set
            {
                // Passing true while unset stores 0 explicitly. Passing false clears the value, so
                // field 2 is no longer written.
                if (value == (_timestamp == null)) this._timestamp = value ? timestamp : default(long?);
            }
        }

        private bool ShouldSerializetimestamp() { return timestampSpecified; }
        private void ResettimestampSpecified() { timestampSpecified = false; }

        [global::ProtoBuf.ProtoMember(3, Name = @"nameValuePairs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::alvirel.pb.Common.NameValuePair> nameValuePairs
        {
            // With no setter, the list can never be null. Deserialized items are appended to the
            // existing contents rather than replacing the list.
            get { return _nameValuePairs; }
        }

		#region Implement IExtensible
        private long? _timestamp;
        private IExtension extensionObject;
        private readonly List<global::alvirel.pb.Common.NameValuePair> _nameValuePairs = new List<global::alvirel.pb.Common.NameValuePair>();
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

		#endregion
	}
}
