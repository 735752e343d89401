/*
 * Defines a protobuf-net contract for a string match rule made of a required match type, a
 * repeated list of strings and an optional negation flag. The negation flag is stored as a
 * nullable bool so "unset" and "false" stay distinct. The isNotSpecified flag, together with the
 * ShouldSerialize and Reset methods, exposes that difference to serializers.
 */
namespace alvirel.pb.Common
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable, ProtoContract(Name="StringMatchCondition")]
    internal class StringMatchCondition : IExtensible
    {
        private StringMatchCondition.StringMatchType _type;
        private readonly List<string> _matchStrings = new List<string>();
        private bool? _isNot;
        private IExtension extensionObject;

        /// <summary>
        /// Required on the wire, so a message that lacks field 1 cannot be read as a valid
        /// condition.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="type", DataFormat=DataFormat.TwosComplement)]
        public StringMatchCondition.StringMatchType type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }
		
        /// <summary>
        /// Read-only and never null; deserialization and callers add to this same list instead of
        /// replacing it.
        /// </summary>
        [ProtoMember(2, Name="matchStrings", DataFormat=DataFormat.Default)]
        public List<string> matchStrings
        {
            get
            {
                return this._matchStrings;
            }
        }
		
        [ProtoMember(3, IsRequired=false, Name="isNot", DataFormat=DataFormat.Default)]
        public bool isNot
        {
            // An unset flag reads as false, the same as an explicit false, so use isNotSpecified
            // to tell the two apart.
            get
            {
                bool? flag = this._isNot;
                if (flag.HasValue)
                {
                    return flag.GetValueOrDefault();
                }
                return false;
            }
            set
            {
                this._isNot = new bool?(value);
            }
        }
		
        [Browsable(false), XmlIgnore]
        public bool isNotSpecified
        {
            get
            {
                return this._isNot.HasValue;
            }
            set
            {
                // Changes state only when it differs: turning it on while unset stores false, and
                // turning it off clears it back to null.
                if (value == !this._isNot.HasValue)
                {
                    this._isNot = value ? this.isNot : default(bool?);
                }
            }
        }
		
        private bool ShouldSerializeisNot()
        {
            return this.isNotSpecified;
        }
		
        private void ResetisNot()
        {
            this.isNotSpecified = false;
        }
		
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
		
        /// <summary>
        /// The numeric values are what go on the wire, so renumbering them changes the meaning of
        /// stored or sent messages.
        /// </summary>
        public enum StringMatchType
        {
            EQUALS = 0,
            CONTAINS = 1,
            LESS = 2,
            GREATER = 3,
            TYPE_OF = 4,
            EXISTS = 5,
            MATCHES_REGEX = 6
        }
    }
}
