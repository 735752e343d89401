/*
 * Defines a protobuf-net message holding an optional DotnetCallGraphWrapper and an optional
 * CallerStack, which in turn nest the call element and call graph contracts. Both members are
 * plain references, so either may be null and is then left out of the output.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [global::ProtoBuf.ProtoContract(Name=@"DotnetTransactionSnapshotDataWrapper")]
    [global::System.Serializable]
    internal class DotnetTransactionSnapshotDataWrapper : global::ProtoBuf.IExtensible
    {
        
        /// <summary>
        /// Tag 2. The setter stores the given reference as is, so the caller and this message share
        /// the same wrapper instance, and later changes through either are seen by both.
        /// </summary>
        private global::com.ralbevel.ee.dto.pb.DotnetCallGraphWrapper _cgWrapper;
        
        private global::com.ralbevel.ee.dto.pb.CallerStack _callerStack;
        private global::ProtoBuf.IExtension extensionObject;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"cgWrapper", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public global::com.ralbevel.ee.dto.pb.DotnetCallGraphWrapper cgWrapper
        {
            get { return _cgWrapper; }
            set { _cgWrapper = value; }
        }

        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"callerStack", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public global::com.ralbevel.ee.dto.pb.CallerStack callerStack
        {
            get { return _callerStack; }
            set { _callerStack = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) 
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
