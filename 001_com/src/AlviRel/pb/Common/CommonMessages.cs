/*
 * Defines two protobuf-net messages: a string match condition (required match type, repeated
 * strings, optional negation flag) and a pair of optional name and value strings. Optional fields
 * use nullable backing fields so an unset field is told apart from a default one. Getters return
 * false or "" when unset, and the *Set properties report or clear that state.
 */
namespace alvirel.pb.Common
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"StringMatchCondition")]
    internal class StringMatchCondition : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Field 1 is required, so it is written even when it holds ExactMatch (0).
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public StringMatchCondition.MatchType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        private StringMatchCondition.MatchType _type;
        /// <summary>
        /// The property has no setter, so protobuf-net adds decoded items to this existing list; an
        /// empty list writes no field 2.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _matchStrings = new global::System.Collections.Generic.List<string>();
        
        [global::ProtoBuf.ProtoMember(2, Name = @"matchStrings", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> MatchStrings
        {
            get { return _matchStrings; }
        }

        private bool? _isNot;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"isNot", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsNot
        {
            get { return _isNot ?? false; }
            set { _isNot = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool IsNotSet
        {
            get { return _isNot != null; }
            // Acts only when the request differs from the current state. Setting true on an unset
            // field stores false, the IsNot default. Setting false clears the field to null.
            // Repeating either setting changes nothing, so a stored value is kept.
            set { if (value == (_isNot == null)) _isNot = value ? this.IsNot : (bool?)null; }
        }
        private bool HasIsNot() {return IsNotSet; }
        private void ClearIsNot() { IsNotSet = false; }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// protobuf-net keeps unrecognised fields here; the object is created only when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        public enum MatchType
        {
            ExactMatch = 0,

            Contains = 1,

            StartsWith = 2,

            EndsWith = 3,

            MatchesRegex = 4,

            Exists = 5,

            DoesNotExist = 6,

        }

    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"NameValuePair")]
    internal class NameValuePair : global::ProtoBuf.IExtensible
    {
        private string _name;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _name ?? ""; }
            set { _name = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool NameSet
        {
            get { return _name != null; }
            // Unlike IsNotSet, this always assigns: true keeps the stored string or turns null
            // into "", and false sets it back to null so field 2 is not written.
            set { _name = value ? this.Name : null; }
        }
        private bool HasName() {return NameSet; }
        private void ClearName() { NameSet = false; }

        private string _value;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Value
        {
            get { return _value ?? ""; }
            set { _value = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool ValueSet
        {
            get { return _value != null; }
            // True turns null into "", and false drops the value so field 3 is not written.
            set { _value = value ? this.Value : null; }
        }
        private bool HasValue() {return ValueSet; }
        private void ClearValue() { ValueSet = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
