/*
 * Holds a protobuf-net message that pairs a parent persistent object with a class name and a
 * static field name. Each string field keeps null to mean "not set", while its property reads back
 * an empty string. Callers can therefore tell an absent value from an explicit empty one only
 * through the matching Specified flag.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"ClassFieldDefinition")]
    internal  class ClassFieldDefinition : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This is wire tag 1. Encoded data identifies fields by their tag numbers, not by the
        /// property names, so renumbering a field breaks reading messages written earlier.
        /// </summary>
        private APersistentObject _parent;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(APersistentObject))]
        public APersistentObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        private string _className;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"className", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ClassName
        {
            get { return _className ?? ""; }
            set { _className = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool ClassNameSpecified
        {
            get { return _className != null; }
            // The setter acts only when the flag actually changes. Turning it on from null stores
            // "" (what ClassName returns), and turning it off stores null. A request that matches
            // the current state leaves the value alone.
            set { if (value == (_className== null)) _className = value ? ClassName : null; }
        }
        private bool ShouldSerializeClassName() { return ClassNameSpecified; }
        private void ResetClassName() { ClassNameSpecified = false; }

        private string _staticFieldName;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"staticFieldName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string StaticFieldName
        {
            get { return _staticFieldName ?? ""; }
            set { _staticFieldName = value; }
        }
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool StaticFieldNameSpecified
        {
            get { return _staticFieldName != null; }
            set { if (value == (_staticFieldName== null)) _staticFieldName = value ? StaticFieldName : null; }
        }

        /// <summary>
        /// Holds fields that protobuf-net reads but this contract does not declare. The library
        /// creates the store only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
