namespace com.ralbevel.ee.rest.controller.proto.request
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// A single optional string. The length-prefixed form lets a bare string travel as a message.
    /// </summary>
    [global::AlviRel.ProtoBufNet.ProtoContract(Name="StringPB"), Serializable]
    internal class StringPB : global::AlviRel.ProtoBufNet.IExtensible
    {
        private string _entry;
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;

        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired=false, Name="entry", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public string entry
        {
            get
            {
                // An unset entry reads as "". entrySpecified tells unset apart from empty.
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
                // Setting this true on an unset entry stores "", so an empty string is then sent.
                // Setting it false clears the entry.
                if (value == (this._entry == null))
                {
                    this._entry = value ? this.entry : null;
                }
            }
        }

        /// <summary>
        /// Found by name through the ShouldSerialize convention. Only a non-null entry is written.
        /// </summary>
        private bool ShouldSerializeentry()
        {
            return this.entrySpecified;
        }

        private void Resetentry()
        {
            this.entrySpecified = false;
        }

        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
