/*
 * Defines protobuf-net wrapper messages that each carry one value in field entry, plus two list
 * messages that carry a repeated field numbered 2. The scalar wrappers keep the value in a
 * nullable or reference field so an unset entry can be told apart from one set to its default. The
 * entry getter returns the stored value or the type's default, and entrySpecified reports whether
 * a value is held. Except in LongPB, ShouldSerializeentry and ResetEntry go through
 * entrySpecified, so protobuf-net writes the field only when it is present. All classes implement
 * IExtensible to hold unrecognized fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.rest.controller.proto.request
{

    [Serializable]
    [ProtoContract(Name = "BooleanPB")]
    internal class BooleanPB : IExtensible
    {

        /// <summary>
        /// Null means entry was never set or was cleared, a state distinct from false that a plain
        /// bool field could not express.
        /// </summary>
        private bool? _entry;

        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name="entry", DataFormat = DataFormat.Default)]
        public bool entry {
            get {
                // Reading never throws: unset yields false, so callers that must tell unset from
                // false check entrySpecified first.
                return _entry == null ? default(bool) : _entry ?? default(bool);
            }
            set {
                // Any assignment, including false, marks the entry as present.
                this._entry = new bool?(value);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool entrySpecified {
            get {
                return this._entry != null;
            }
            set {
                // Acts only when the request differs from the current state: with _entry null,
                // setting true stores default(bool), making entry present with value false; with
                // _entry true, setting false nulls it; setting true when present or false when
                // absent changes nothing.
                if (value == (_entry == null))
                    this._entry = (value ? this.entry : default(bool?));
            }
        }

        /// <summary>
        /// protobuf-net finds this method by name, so it must stay ShouldSerializeentry to match
        /// the property entry; it limits writing to when a value is present.
        /// </summary>
        private bool ShouldSerializeentry() {
            return entrySpecified;
        }

        /// <summary>
        /// Clears presence by setting entrySpecified to false, which nulls _entry.
        /// </summary>
        private void ResetEntry() {
            entrySpecified = false;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable]
    [ProtoContract(Name = "DoublePB")]
    internal class DoublePB : IExtensible
    {

        private double? _entry;

        private IExtension extensionObject;

        [ProtoMemberAttribute(1, IsRequired = false, Name="entry", DataFormat = DataFormat.TwosComplement)]
        public double entry {
            get {
                return _entry == null ? default(double) : _entry ?? default(double);
            }
            set {
                this._entry = new double?(value);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool entrySpecified {
            get {
                return this._entry != null;
            }
            set {
                // Same transitions as in BooleanPB: asking for presence while unset stores 0.0,
                // asking for absence while set nulls the field.
                if (value == (_entry == null))
                    this._entry = (value ? this.entry : default(double?));
            }
        }

        private bool ShouldSerializeentry() {
            return entrySpecified;
        }

        private void ResetEntry() {
            entrySpecified = false;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable]
    [ProtoContract(Name = "LongPB")]
    internal class LongPB : IExtensible
    {

        private long? _entry;

        private IExtension extensionObject;

        [ProtoMemberAttribute(1, IsRequired = false, Name="entry", DataFormat = DataFormat.TwosComplement)]
        public long entry {
            get {
                return _entry == null ? default(long) : _entry ?? default(long);
            }
            set {
                this._entry = new long?(value);
            }
        }

        /// <summary>
        /// Read-only here, and LongPB has no ShouldSerializeentry or ResetEntry, so once entry is
        /// assigned this class offers no way back to unset.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool entrySpecified {
            get {
                return this._entry != null;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    [Serializable]
    [ProtoContract(Name = "FloatPB")]
    internal class FloatPB : IExtensible
    {

        private float? _entry;

        private IExtension extensionObject;

        /// <summary>
        /// FixedSize writes the float as four raw bytes, the standard protobuf encoding for a
        /// 32-bit float.
        /// </summary>
        [ProtoMemberAttribute(1, IsRequired = false, Name="entry", DataFormat = DataFormat.FixedSize)]
        public float entry {
            get {
                return _entry == null ? default(float) : _entry ?? default(float);
            }
            set {
                this._entry = new float?(value);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool entrySpecified {
            get {
                return this._entry != null;
            }
            set {
                if (value == (_entry == null))
                    this._entry = (value ? this.entry : default(float?));
            }
        }

        private bool ShouldSerializeentry() {
            return entrySpecified;
        }

        private void ResetEntry() {
            entrySpecified = false;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable]
    [ProtoContract(Name = "BytesPB")]
    internal class BytesPB : IExtensible
    {

        private byte[] _entry;

        private IExtension extensionObject;

        [ProtoMemberAttribute(1, IsRequired = false, Name="entry", DataFormat = DataFormat.Default)]
        public byte[] entry {
            get {
                // Returns the stored array itself, or null when unset; no empty array is
                // substituted.
                return _entry ?? null;
            }
            set {
                // Assigning null clears presence, while any array, even an empty one, makes the
                // entry present.
                this._entry = value;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool entrySpecified {
            get {
                return null != this._entry;
            }
            set {
                // Setting true while no array is held assigns entry, which is still null, so the
                // entry stays absent; only assigning an array makes it present. Setting false
                // while an array is held drops it.
                if (value == (null == _entry))
                    this._entry = value ? this.entry : null;
            }
        }

        private bool ShouldSerializeentry() {
            return entrySpecified;
        }

        private void ResetEntry() {
            entrySpecified = false;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable]
    [ProtoContract(Name = "IntegerPB")]
    internal class IntegerPB : IExtensible
    {

        private int? _entry;

        private IExtension extensionObject;

        [ProtoMemberAttribute(1, IsRequired = false, Name="entry", DataFormat = DataFormat.TwosComplement)]
        public int entry {
            get {
                return _entry == null ? default(int) : _entry ?? default(int);
            }
            set {
                this._entry = new int?(value);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool entrySpecified {
            get {
                return this._entry != null;
            }
            set {
                // Same transitions as the other wrappers: asking for presence while unset stores
                // 0.
                if (value == (_entry == null))
                    this._entry = (value ? this.entry : default(int?));
            }
        }

        private bool ShouldSerializeentry() {
            return entrySpecified;
        }

        private void ResetEntry() {
            entrySpecified = false;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    [Serializable]
    [ProtoContract(Name = "LongList")]
    internal class LongList : IExtensible
    {

        private IExtension extensionObject;

        /// <summary>
        /// Getter-only and never null; deserialized values are appended to this list.
        /// </summary>
        private readonly List<long> _int64List = new List<long>();

        /// <summary>
        /// Uses field number 2, not 1; data already encoded depends on that number, so it must not
        /// change.
        /// </summary>
        [ProtoMemberAttribute(2, Name="int64List", DataFormat = DataFormat.TwosComplement)]
        public List<long> int64List {
            get {
                return _int64List;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable]
    [ProtoContract(Name = "StringList")]
    internal class StringList : IExtensible
    {

        private IExtension extensionObject;

        private readonly List<string> _stringList = new List<string>();

        /// <summary>
        /// Same field number 2 as LongList.int64List, with each string written as its own entry in
        /// list order.
        /// </summary>
        [ProtoMemberAttribute(2, Name="stringList", DataFormat = DataFormat.Default)]
        public List<string> stringList {
            get {
                return _stringList;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
