/*
 * Carries a protobuf message with an optional string at field 2 and optional nested StringMatch
 * messages at fields 3 to 5. The string keeps a nullable backing field. Its Specified and
 * ShouldSerialize members, which protobuf-net looks up by name, write it only when it has been
 * assigned, and Reset clears it. Each nested message is left out whenever it is null.
 */
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    [ProtoContract(Name = "CookieMatchData")]
    [System.Serializable]
    internal class CookieMatchData : IExtensible
    {
        /// <summary>
        /// Null means absent. The getter shows "" for both absent and empty, so only
        /// MatchTypeSpecified tells them apart.
        /// </summary>
        private string _matchType = null;
        [ProtoMember(2, IsRequired = false, Name = @"matchType", DataFormat = DataFormat.Default)]
        public string MatchType
        {
            get { return _matchType ?? ""; }
            set { _matchType = value; }
        }

        [XmlIgnoreAttribute]
        [Browsable(false)]
        public bool MatchTypeSpecified
        {
            get { return this._matchType != null; }

            // This acts only on a change of state. True on an absent value stores "" (the getter's
            // default), and false on a present value nulls it. Any other call leaves the value
            // alone.
            set { if (value == (_matchType == null)) _matchType = value ? MatchType : null; }
        }

        private bool ShouldSerializeMatchType() { return this.MatchTypeSpecified; }
        private void ResetMatchType() { this.MatchTypeSpecified = false; }

        private StringMatch _name = null;
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        [ProtoMember(3, IsRequired = false, Name = @"name", DataFormat = DataFormat.Default)]
        public StringMatch Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private StringMatch _value = null;
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        [ProtoMember(4, IsRequired = false, Name = @"value", DataFormat = DataFormat.Default)]
        public StringMatch Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private StringMatch _path = null;
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        [ProtoMember(5, IsRequired = false, Name = @"path", DataFormat = DataFormat.Default)]
        public StringMatch Path
        {
            get { return _path; }
            set { _path = value; }
        }

        #region Implementation of IExtensible
        /// <summary>
        /// This holds fields the contract doesn't know from a parsed message so they can be written
        /// back out. GetExtensionObject creates it lazily when createIfMissing is true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
}
