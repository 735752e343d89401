/*
 * Defines a protobuf-net message that pairs one call element with an optional integer count. The
 * count uses a nullable field, so an absent value reads as zero but can still be told apart
 * through numOfChildrenSpecified. Undeclared fields are kept in the extension object.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [global::ProtoBuf.ProtoContract(Name=@"DotnetCallElementWrapper")]
    [global::System.Serializable]
    internal class DotnetCallElementWrapper : global::ProtoBuf.IExtensible
    {
        
        private global::com.ralbevel.ee.dto.pb.CallElement _callElement;
        
        private int? _numOfChildren;
        private global::ProtoBuf.IExtension extensionObject;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"callElement", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public global::com.ralbevel.ee.dto.pb.CallElement callElement
        {
            get { return _callElement; }
            set { _callElement = value; }
        }

        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"numOfChildren", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int numOfChildren
        {
            // An unset count reads as zero, the same as an explicit zero; check
            // numOfChildrenSpecified to tell them apart.
            get { return _numOfChildren ?? default(int); }
            set { _numOfChildren = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool numOfChildrenSpecified
        {
            get { return _numOfChildren != null; }
            // Changes state only on a real switch: true on an unset field stores zero, and false
            // on a set field clears it to null.
            set { if (value == (_numOfChildren == null)) _numOfChildren = value ? numOfChildren : (int?)null; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) 
        { 
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
