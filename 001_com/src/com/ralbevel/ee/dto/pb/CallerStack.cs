/*
 * Defines a protobuf-net message that carries an ordered list of call elements as repeated tag 2,
 * plus an extension store for undeclared fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [global::ProtoBuf.ProtoContract(Name=@"CallerStack")]
    [global::System.Serializable]
    internal class CallerStack : global::ProtoBuf.IExtensible
    {
        
        /// <summary>
        /// Readonly and initialized, so callElements is never null; deserialization appends each
        /// element to this list in the order read.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.CallElement> _callElements = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.CallElement>();
        
        private global::ProtoBuf.IExtension extensionObject;
        [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"callElements", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.CallElement> callElements
        {
            get { return _callElements; }
        }
  
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) 
        { 
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
