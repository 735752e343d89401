/*
 * Models a list of key and byte-array pairs as repeated Entry messages. Each Entry tracks whether
 * key and value are present by keeping null as "absent", while the key getter still hands callers
 * an empty string. The *Specified properties and ShouldSerialize* methods turn that null check
 * into the decision protobuf-net uses to write or skip each field. An explicitly empty key is
 * therefore sent, but an absent one is not.
 */
namespace com.ralbevel.ee.rest.controller.proto.request
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    [global::ProtoBuf.ProtoContract(Name="Entries"), Serializable]
    public class Entries : global::ProtoBuf.IExtensible
    {
        private readonly List<Entry> _entry = new List<Entry>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="entry", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<Entry> entry
        {
            get
            {
                return this._entry;
            }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [Serializable, global::ProtoBuf.ProtoContract(Name="Entry")]
        public class Entry : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A null here means field 1 was never set. That is distinct from an empty key, even
            /// though the getter returns "" in both cases.
            /// </summary>
            private string _key;
            private byte[] _value;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="key", DataFormat=global::ProtoBuf.DataFormat.Default)]
            public string key
            {
                get
                {
                    // Callers never see null. To learn whether the key was actually present, use
                    // keySpecified rather than comparing with "".
                    return (this._key ?? string.Empty);
                }
                set
                {
                    this._key = value;
                }
            }

            [global::System.ComponentModel.Browsable(false), System.Xml.Serialization.XmlIgnore]
            public bool keySpecified
            {
                get
                {
                    return (this._key != null);
                }
                set
                {
                    // Acts only when the requested state differs from the current one. Setting
                    // true while _key is null stores this.key, which is "", so an empty key is
                    // then sent. Setting false while _key holds "abc" sets it to null. Any other
                    // combination changes nothing.
                    if (value == (this._key == null))
                    {
                        this._key = value ? this.key : null;
                    }
                }
            }

            /// <summary>
            /// protobuf-net looks for a method with this name pattern and writes field 1 only when
            /// it returns true, that is, when _key is non-null.
            /// </summary>
            private bool ShouldSerializekey()
            {
                return this.keySpecified;
            }

            private void Resetkey()
            {
                this.keySpecified = false;
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="value", DataFormat=global::ProtoBuf.DataFormat.Default)]
            public byte[] value
            {
                get
                {
                    // Unlike key, no substitute is given, so callers get null when field 2 was
                    // absent.
                    return (this._value ?? null);
                }
                set
                {
                    this._value = value;
                }
            }

            [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
            public bool valueSpecified
            {
                get
                {
                    return (this._value != null);
                }
                set
                {
                    // Setting false clears _value to null, so ShouldSerializevalue then skips
                    // field 2. Setting it to the state it already has changes nothing.
                    if (value == (this._value == null))
                    {
                        this._value = value ? this.value : null;
                    }
                }
            }

            private bool ShouldSerializevalue()
            {
                return this.valueSpecified;
            }

            private void Resetvalue()
            {
                this.valueSpecified = false;
            }

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }
        }
    }
}
