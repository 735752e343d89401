/*
 * Wraps one optional string, tag 1 named entry, in a protobuf-net message, using the same
 * null-means-absent pattern as Entries.Entry. The getter returns an empty string when no value is
 * held, entrySpecified reports whether one was set, and ShouldSerializeentry makes serializers
 * skip the field while it is null.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace com.ralbevel.ee.rest.controller.proto.request
{
    [Serializable]
    [ProtoBuf.ProtoContract(Name = "StringPB")]
    internal class StringPB : ProtoBuf.IExtensible
    {
        private string _entry = null;
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = "entry", DataFormat = ProtoBuf.DataFormat.Default)]
        public string entry
        {
            get { return this._entry ?? ""; }
            set { this._entry = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool entrySpecified
        {
            get { return this._entry != null; }
            // On a fresh instance, setting this to true stores an empty string, which is then
            // written as a present but empty field. Setting it to false returns the field to null.
            set { if (value == (this._entry == null)) this._entry = value ? this.entry : null; }
        }
        private bool ShouldSerializeentry() { return entrySpecified; }
        private void Resetentry() { entrySpecified = false; }
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
