/*
 * Wraps a single string as field 1 of the StringPB message. The backing field stays null to mean
 * "absent", while the getter returns an empty string instead. entrySpecified and
 * ShouldSerializeentry make protobuf-net write the field only when it was actually set, even to an
 * empty string.
 */
namespace com.ralbevel.ee.rest.controller.proto.request
{
    using System;
    using System.Runtime.CompilerServices;

    [global::ProtoBuf.ProtoContract(Name="StringPB"), Serializable]
    internal class StringPB : global::ProtoBuf.IExtensible
    {
        private string _entry;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="entry", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string entry
        {
            get
            {
                // A null field reads as "", so check entrySpecified to tell a missing entry from
                // an empty one.
                return (this._entry ?? string.Empty);
            }
            set
            {
                this._entry = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool entrySpecified
        {
            get
            {
                return (this._entry != null);
            }
            set
            {
                // Only a change of state does anything. Setting true on a null entry stores "",
                // which makes the field present and written. Setting false on a non-null entry
                // sets it back to null.
                if (value == (this._entry == null))
                {
                    this._entry = value ? this.entry : null;
                }
            }
        }

        /// <summary>
        /// protobuf-net calls this by name and skips field 1 when it returns false.
        /// </summary>
        private bool ShouldSerializeentry()
        {
            return this.entrySpecified;
        }

        private void Resetentry()
        {
            this.entrySpecified = false;
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
