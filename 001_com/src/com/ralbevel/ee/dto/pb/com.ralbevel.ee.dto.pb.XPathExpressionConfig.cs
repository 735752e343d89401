/*
 * Carries a protobuf message with an optional flag at field 2 and an optional string at field 3.
 * Both keep nullable backing fields so that unset differs from false or "". The Specified and
 * ShouldSerialize members, which protobuf-net looks up by name, decide whether each one is
 * written, and the Reset members clear them.
 */
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    [System.Serializable]
    [ProtoContract(Name = "XPathExpressionConfig")]
    internal class XPathExpressionConfig : IExtensible
    {
        private bool? _optional = null;
        [ProtoMember(2, IsRequired = false, Name = @"optional", DataFormat = DataFormat.Default)]
        public bool Optional
        {
            // Unset reads as false, so check OptionalSpecified to learn whether false was actually
            // sent.
            get { return _optional ?? false; }

            set { _optional = value; }
        }

        [XmlIgnoreAttribute]
        [Browsable(false)]
        public bool OptionalSpecified
        {
            get { return this._optional != null; }

            set
            { 
                // For example, OptionalSpecified = true on a fresh object stores false and makes
                // it written, and setting it to false afterwards drops it back to null. Calls that
                // don't change presence are ignored.
                if (value == (_optional == null))
                {
                    _optional = value ? Optional : (bool?) null;
                }
            }
        }

        private bool ShouldSerializeOptional() { return this.OptionalSpecified; }
        private void ResetOptional() { this.OptionalSpecified = false; }

        private string _expression = null;
        [ProtoMember(3, IsRequired = false, Name = @"expression", DataFormat = DataFormat.Default)]
        public string Expression
        {
            // An unset expression reads as "", the same as an empty one.
            get { return _expression ?? ""; }

            set { _expression = value; }
        }

        [XmlIgnoreAttribute]
        [Browsable(false)]
        public bool ExpressionSpecified
        {
            get { return this._expression != null; }

            set
            {
                if (value == (_expression == null))
                {
                    _expression = value ? Expression : (string)null;
                }
            }
        }

        private bool ShouldSerializeExpression() { return this.ExpressionSpecified; }
        private void ResetExpression() { this.ExpressionSpecified = false; }

        #region Implementation of IExtensible

        /// <summary>
        /// This keeps unknown fields from a parsed message for re-serialization. It is created
        /// lazily on request.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
}
