/*
 * Protobuf-net message carrying two optional varint numbers, id at tag 2 and version at tag 3. Tag
 * 1 is not declared here, so a value under it lands in the extension store. Each number sits in a
 * nullable field so that absence survives a round trip. The getters return 0 when a number is
 * unset, the ...Specified flags report presence, and the ShouldSerialize methods let the
 * serializer skip unset fields.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;


namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name=@"APersistentObject")]
    internal class APersistentObject : global::ProtoBuf.IExtensible
    {
          
        private long? _id;

        private int? _version;
        private ProtoBuf.IExtension extensionObject;

        public APersistentObject() {}

          
        /// <summary>
        /// TwosComplement is plain varint: small non-negative ids take few bytes, but any negative
        /// value takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long id
        {
            get { return _id ?? default(long); }
            set { _id = value; }
        }

        #region not persisted fields support for protobuf
        
        [XmlIgnore]
        [Browsable(false)]
        public bool idSpecified
        {
            get { return _id != null; }
            set
            {
                // Only a change of state does anything: setting true on a null id stores 0, and
                // setting false drops the value.
                if (value == (_id == null))
                    _id = value ? this.id : (long?) null;
            }
        }

        private bool ShouldSerializeid()
        {
            return idSpecified;
        }

        private void ResetId()
        {
            idSpecified = false;
        }

        #endregion
          
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int version
        {
            get { return _version ?? default(int); }
            set { _version = value; }
        }

        #region not persisted fields support for protobuf
        
        [XmlIgnore]
        [Browsable(false)]
        public bool versionSpecified
        {
            get { return _version != null; }
            set
            {
                // Same toggle as idSpecified: true on an unset version stores 0 and marks it for
                // writing.
                if (value == (_version == null))
                    _version = value ? this.version : (int?) null;
            }
        }

        private bool ShouldSerializeversion()
        {
            return versionSpecified;
        }

        private void ResetVersion()
        {
            versionSpecified = false;
        }

        #endregion
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    }

}
