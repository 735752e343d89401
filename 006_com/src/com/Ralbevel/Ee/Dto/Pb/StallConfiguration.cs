/*
 * Protobuf-net message with three optional scalars: a bool absolute at tag 2 and two varint ints,
 * absoluteTimeInSecs at tag 3 and btSLAViolationMultiplier at tag 4. All three follow one pattern.
 * A nullable backing field records whether a value was set, and the public getter returns false or
 * 0 when it was not. A ...Specified property reads and toggles that presence, and a
 * ShouldSerialize method hands the flag to the serializer so unset values are left off the wire.
 * Tag 1 is not declared, so data under it goes to the extension store with any other unknown tag.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;


namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name=@"StallConfiguration")]
    internal class StallConfiguration : global::ProtoBuf.IExtensible
    {
          
        /// <summary>
        /// Nullable so that a flag that was never set can be told apart from an explicit false.
        /// </summary>
        private bool? _absolute;

        private int? _absoluteTimeInSecs;

        private int? _btSLAViolationMultiplier;
        private ProtoBuf.IExtension extensionObject;

        public StallConfiguration() {}

          
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"absolute", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool absolute
        {
            get { return _absolute ?? default(bool); }
            set { _absolute = value; }
        }

        #region not persisted fields support for protobuf
        
        [XmlIgnore]
        [Browsable(false)]
        public bool absoluteSpecified
        {
            get { return _absolute != null; }
            set
            {
                // Setting true on an unset flag stores false and marks it present; setting false
                // discards any value.
                if (value == (_absolute == null))
                    _absolute = value ? this.absolute : (bool?) null;
            }
        }

        private bool ShouldSerializeabsolute()
        {
            return absoluteSpecified;
        }

        private void ResetAbsolute()
        {
            absoluteSpecified = false;
        }

        #endregion
          
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"absoluteTimeInSecs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int absoluteTimeInSecs
        {
            // Reads 0 when unset, the same as an explicit 0; absoluteTimeInSecsSpecified tells
            // them apart.
            get { return _absoluteTimeInSecs ?? default(int); }
            set { _absoluteTimeInSecs = value; }
        }

        #region not persisted fields support for protobuf
        
        [XmlIgnore]
        [Browsable(false)]
        public bool absoluteTimeInSecsSpecified
        {
            get { return _absoluteTimeInSecs != null; }
            set
            {
                if (value == (_absoluteTimeInSecs == null))
                    _absoluteTimeInSecs = value ? this.absoluteTimeInSecs : (int?) null;
            }
        }

        private bool ShouldSerializeabsoluteTimeInSecs()
        {
            return absoluteTimeInSecsSpecified;
        }

        private void ResetAbsoluteTimeInSecs()
        {
            absoluteTimeInSecsSpecified = false;
        }

        #endregion
          
        /// <summary>
        /// Stored as a plain varint, so a negative multiplier would take ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"btSLAViolationMultiplier", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int btSLAViolationMultiplier
        {
            get { return _btSLAViolationMultiplier ?? default(int); }
            set { _btSLAViolationMultiplier = value; }
        }

        #region not persisted fields support for protobuf
        
        [XmlIgnore]
        [Browsable(false)]
        public bool btSLAViolationMultiplierSpecified
        {
            get { return _btSLAViolationMultiplier != null; }
            set
            {
                if (value == (_btSLAViolationMultiplier == null))
                    _btSLAViolationMultiplier = value ? this.btSLAViolationMultiplier : (int?) null;
            }
        }

        private bool ShouldSerializebtSLAViolationMultiplier()
        {
            return btSLAViolationMultiplierSpecified;
        }

        private void ResetBtSLAViolationMultiplier()
        {
            btSLAViolationMultiplierSpecified = false;
        }

        #endregion
        /// <summary>
        /// Lets protobuf-net keep unknown fields from incoming data, creating the store only when
        /// asked and writing those fields back out on the next serialize.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    }

}
