/*
 * Defines a protobuf-net message joining a repeated list of DotnetCallElementWrapper entries (tag
 * 2) with an optional CallGraph (tag 3). Nothing in the contract links the two; each is read and
 * written on its own, and undeclared fields go to the extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [global::ProtoBuf.ProtoContract(Name=@"DotnetCallGraphWrapper")]
    [global::System.Serializable]
    internal class DotnetCallGraphWrapper : global::ProtoBuf.IExtensible
    {
        
        /// <summary>
        /// Readonly and never null; entries keep the order in which they were added or
        /// deserialized.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.DotnetCallElementWrapper> _callElementWrappers = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.DotnetCallElementWrapper>();
        
        /// <summary>
        /// Null means no call graph, and a null reference writes no tag 3 field.
        /// </summary>
        private global::com.ralbevel.ee.dto.pb.CallGraph _callGraph;
        private global::ProtoBuf.IExtension extensionObject;
        [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"callElementWrappers", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.DotnetCallElementWrapper> callElementWrappers
        {
            get { return _callElementWrappers; }
        }
  
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"callGraph", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public global::com.ralbevel.ee.dto.pb.CallGraph callGraph
        {
            get { return _callGraph; }
            set { _callGraph = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) 
        { 
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
