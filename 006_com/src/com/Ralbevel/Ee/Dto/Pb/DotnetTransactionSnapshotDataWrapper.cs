/*
 * Defines the protobuf-net contract for a transaction snapshot. It holds an optional
 * DotnetCallGraphWrapper at tag 2 and an optional CallerStack at tag 3, and unmapped wire fields
 * go to an extension store.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, ProtoContract(Name=@"DotnetTransactionSnapshotDataWrapper")]
    internal partial class DotnetTransactionSnapshotDataWrapper : IExtensible {
        /// <summary>
        /// Either nested message may be null; with DefaultValue(null), a null one is left off the
        /// wire and reads back as null.
        /// </summary>
        private DotnetCallGraphWrapper _cgWrapper;
        [ProtoMember(2, IsRequired = false, Name=@"cgWrapper", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public DotnetCallGraphWrapper CgWrapper
        {
            get
            {
                return _cgWrapper;
            }
            set
            {
                _cgWrapper = value;
            }
        }
        private CallerStack _callerStack;
        [ProtoMember(3, IsRequired = false, Name=@"callerStack", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public CallerStack CallerStack
        {
            get { return _callerStack; }
            set { _callerStack = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    }
}
