/*
 * Defines a protobuf-net message holding a repeated list of Entry items, each pairing an optional
 * string key with an optional byte-array value. Entry keeps null in its backing fields to mean
 * "not present". It exposes keySpecified and valueSpecified flags, plus ShouldSerialize and Reset
 * methods for value, so serializers can tell an absent field from an empty one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace com.ralbevel.ee.rest.controller.proto.request
{
    [Serializable]
    [ProtoBuf.ProtoContract(Name = "Entries")]
    internal class Entries : ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is never null and is filled by Add. Decoded entries are appended in wire order,
        /// and duplicate keys are kept as separate items.
        /// </summary>
        private readonly List<Entry> _entry = new List<Entry>();
        [ProtoBuf.ProtoMember(1, Name = "entry", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<Entry> entry
        {
            get { return this._entry; }
        }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [Serializable]
        [ProtoBuf.ProtoContract(Name = "Entry")]
        public class Entry : ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null means the key was not sent. The getter still returns an empty string, so
            /// callers must check keySpecified to tell a missing key from an empty one.
            /// </summary>
            private string _key =null;
            [ProtoBuf.ProtoMember(1, IsRequired = false, Name = "key", DataFormat = ProtoBuf.DataFormat.Default)]
            public string key
            {
                get { return this._key ?? ""; }
                set { this._key = value; }
            }
            /// <summary>
            /// XmlIgnore and Browsable(false) keep this flag out of XML output and property grids,
            /// since it only mirrors whether _key is null.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public bool keySpecified
            {
                get { return this._key != null; }
                // The setter acts only when the flag changes. Setting true on a null key stores an
                // empty string (the getter's fallback), setting false drops the key to null, and
                // setting the current state does nothing.
                set { if (value == (this._key == null)) this._key = value ? this.key : null; }
            }

            private byte[] _value = null;
            [ProtoBuf.ProtoMember(2, IsRequired = false, Name = "value", DataFormat = ProtoBuf.DataFormat.Default)]
            public byte[] value
            {
                get { return this._value ?? null; }
                set { this._value = value; }
            }
            [Browsable(false)]
            [XmlIgnore]
            public bool valueSpecified
            {
                get { return this._value != null; }
                set { if (value == (this._value == null)) this._value = value ? this.value : null; }
            }
            /// <summary>
            /// protobuf-net and XmlSerializer look for ShouldSerialize{Name} by convention, so
            /// value is written only while the array is not null. An empty array is still written,
            /// as a zero-length field.
            /// </summary>
            private bool ShouldSerializevalue() { return valueSpecified; }
            /// <summary>
            /// Reset{Name} is the matching convention for returning a member to its unset state;
            /// here it sets the array back to null.
            /// </summary>
            private void Resetvalue() { valueSpecified = false; }
            private ProtoBuf.IExtension extensionObject;

            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }
        }
    }
}
