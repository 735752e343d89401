/*
 * Carries a protobuf message with four optional strings, an optional flag, a repeated string list
 * and a repeated integer list. Optional members keep nullable backing fields so that absent
 * differs from "" or false. Getters return those defaults when a value is absent, while the
 * Specified and ShouldSerialize members, looked up by name by protobuf-net, decide whether each
 * one is written. Both lists are created with the object and have no setter, so callers and the
 * deserializer fill them in place.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    [ProtoContract(Name = "StringMatch")]
    [System.Serializable]
    internal class StringMatch : IExtensible
    {
        /// <summary>
        /// Assigning null clears the value, the same as setting MatchTypeSpecified to false.
        /// </summary>
        private string _matchType = null;
        [ProtoMember(2, IsRequired = false, Name = @"matchType", DataFormat = DataFormat.Default)]
        public string MatchType
        {
            get { return _matchType ?? ""; }
            set { _matchType = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool MatchTypeSpecified
        {
            get { return this._matchType != null; }

            set
            { 
                // The setter only flips presence. True while null stores "" so the field is
                // written empty. False while set nulls it. A call that matches the current state
                // is ignored and keeps the stored text.
                if (value == (_matchType == null))
                    _matchType = value ? MatchType : (string)null; 
            }
        }

        private bool ShouldSerializeMatchType() { return this.MatchTypeSpecified; }
        private void ResetMatchType() { this.MatchTypeSpecified = false; }

        private string _matchPattern = null;
        [ProtoMember(3, IsRequired = false, Name = @"matchPattern", DataFormat = DataFormat.Default)]
        public string MatchPattern
        {
            get { return _matchPattern ?? ""; }
            set { _matchPattern = value; }
        }

        [XmlIgnoreAttribute]
        [Browsable(false)]
        public bool MatchPatternSpecified
        {
            get { return this._matchPattern != null; }

            set
            {
                if (value == (_matchPattern == null))
                    _matchPattern = value ? MatchPattern : (string) null;
            }
        }

        private bool ShouldSerializeMatchPattern() { return this.MatchPatternSpecified; }
        private void ResetMatchPattern() { this.MatchPatternSpecified = false; }

        private bool? _inverse = null;
        [ProtoMember(4, IsRequired = false, Name = @"inverse", DataFormat = DataFormat.Default)]
        public bool Inverse
        {
            // Absent reads as false, so Inverse alone can't separate an unset value from an
            // explicit false.
            get { return _inverse ?? false; }
            set { _inverse = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool InverseSpecified
        {
            get { return _inverse != null; }

            set
            {
                if (value == (_inverse == null))
                        _inverse = value ? Inverse : (bool?) null;
            }
        }

        private bool ShouldSerializeInverse() { return this.InverseSpecified; }
        private void ResetInverse() { this.InverseSpecified = false; }

        /// <summary>
        /// Field 5 is repeated, so each element is written as its own entry. An empty list writes
        /// nothing, so after a round trip it looks the same as one that was never filled.
        /// </summary>
        private readonly List<string> _inList = new List<string>();
        [ProtoMember(5, Name = @"inList", DataFormat = DataFormat.Default)]
        public List<string> InList
        {
            get { return _inList; }
        }

        private string _extendedMatchType = null;
        [ProtoMember(7, IsRequired = false, Name = @"extendedMatchType", DataFormat = DataFormat.Default)]
        public string ExtendedMatchType
        {
            get { return _extendedMatchType ?? ""; }
            set { _extendedMatchType = value; }
        }

        [XmlIgnoreAttribute]
        [Browsable(false)]
        public bool ExtendedMatchTypeSpecified
        {
            get { return this._extendedMatchType != null; }

            set
            {
                // This follows the same rule as the other Specified setters. True on null stores
                // "", false on a value stores null, and any other call changes nothing.
                if (value == (_extendedMatchType == null))
                    _extendedMatchType = value ? ExtendedMatchType : null;
            }
        }

        private string _extendedMatchPattern = null;
        [ProtoMember(8, IsRequired = false, Name = @"extendedMatchPattern", DataFormat = DataFormat.Default)]
        public string ExtendedMatchPattern
        {
            get { return _extendedMatchPattern ?? ""; }
            set { _extendedMatchPattern = value; }
        }

        [XmlIgnoreAttribute]
        [Browsable(false)]
        public bool ExtendedMatchPatternSpecified
        {
            get { return this._extendedMatchPattern != null; }

            set
            {
                if (value == (_extendedMatchPattern == null))
                    _extendedMatchPattern = value ? ExtendedMatchPattern : null;
            }
        }

        private bool ShouldSerializeExtendedMatchPattern() { return this.ExtendedMatchPatternSpecified; }
        private void ResetExtendedMatchPattern() { this.ExtendedMatchPatternSpecified = false; }

        /// <summary>
        /// TwosComplement encodes each entry as a plain varint, not zigzag, so a negative number
        /// takes ten bytes.
        /// </summary>
        private readonly List<int> _regexGroups = new List<int>();
        [ProtoMember(9, Name = @"regexGroups", DataFormat = DataFormat.TwosComplement)]
        public List<int> RegexGroups
        {
            get { return _regexGroups; }
        }

        #region Implementation of IExtensible

        /// <summary>
        /// This holds fields unknown to this contract so they are written back after parsing.
        /// GetExtensionObject creates it only when createIfMissing is true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #endregion
    }
}
