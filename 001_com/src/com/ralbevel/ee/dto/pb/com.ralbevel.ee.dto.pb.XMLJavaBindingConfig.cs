/*
 * Carries a protobuf message with an optional string at field 2 and a repeated string list at
 * field 3. The string keeps a nullable field with Specified and ShouldSerialize members, which
 * protobuf-net looks up by name, so it is written only when assigned. The list is built with the
 * object and filled in place.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    [System.Serializable]
    [ProtoContract(Name = "XMLJavaBindingConfig")]
    internal class XMLJavaBindingConfig : IExtensible
    {
        private string _bindingClassName = null;
        [ProtoMember(2, IsRequired = false, Name = @"bindingClassName", DataFormat = DataFormat.Default)]
        public string BindingClassName
        {
            get { return _bindingClassName ?? ""; }

            set { _bindingClassName = value; }
        }

        [XmlIgnoreAttribute]
        [Browsable(false)]
        public bool BindingClassNameSpecified
        {
            get { return this._bindingClassName != null; }

            set
            {
                // Only a change of state acts here. True on null stores "", and false on a value
                // nulls it.
                if (value == (_bindingClassName == null))
                {
                    _bindingClassName = value ? BindingClassName : (string) null;
                }
            }
        }

        private bool ShouldSerializeBindingClassName() { return this.BindingClassNameSpecified; }
        private void ResetBindingClassName() { this.BindingClassNameSpecified = false; }

        /// <summary>
        /// There is no setter, so deserialization appends to this list, and element order is kept
        /// on the wire.
        /// </summary>
        private readonly List<string> _chainedGetter = new List<string>();
        [ProtoMember(3, Name = @"chainedGetter", DataFormat = DataFormat.Default)]
        public List<string> ChainedGetter
        {
            get { return _chainedGetter; }
        }

        #region Implementation of IExtensible

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #endregion
    }
}
