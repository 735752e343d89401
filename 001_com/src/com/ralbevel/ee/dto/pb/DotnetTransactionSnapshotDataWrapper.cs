using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using AlviRel.ProtoBufNet;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Top-level snapshot message that combines the call graph wrapper and the caller stack.
    /// </summary>
    [global::AlviRel.ProtoBufNet.ProtoContract(Name=@"DotnetTransactionSnapshotDataWrapper")]
    [global::System.Serializable]
    internal class DotnetTransactionSnapshotDataWrapper : global::AlviRel.ProtoBufNet.IExtensible
    {
        
        private global::com.ralbevel.ee.dto.pb.DotnetCallGraphWrapper _cgWrapper;
        
        private global::com.ralbevel.ee.dto.pb.CallerStack _callerStack;
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;
        /// <summary>
        /// Both parts are optional and may be null after a read; callers check before use.
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoMemberAttribute(2, IsRequired = false, Name=@"cgWrapper", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [DefaultValue(null)]
        public global::com.ralbevel.ee.dto.pb.DotnetCallGraphWrapper cgWrapper
        {
            get { return _cgWrapper; }
            set { _cgWrapper = value; }
        }

        [global::AlviRel.ProtoBufNet.ProtoMemberAttribute(3, IsRequired = false, Name=@"callerStack", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [DefaultValue(null)]
        public global::com.ralbevel.ee.dto.pb.CallerStack callerStack
        {
            get { return _callerStack; }
            set { _callerStack = value; }
        }
        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing) 
        {
            return AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
