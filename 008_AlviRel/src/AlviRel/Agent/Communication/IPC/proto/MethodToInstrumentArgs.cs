/*
 * Two protobuf-net messages that form a request and its reply. MethodToInstrumentArgs names a
 * method by assembly path, full name, and class and method tokens. MethodToInstrumentResponse
 * answers with two instrument flags, a transformation type, interceptor class names and
 * transformation context ids. Scalar members are optional with defaults, so unset ones are left
 * off the wire and read back as "", 0 or false, while the two list members are readonly, never
 * null, and filled in place by the deserializer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Container for the ee -> controller request.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MethodToInstrumentArgs")]
    internal sealed class MethodToInstrumentArgs : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Defaults to "" so an unset path is kept out of the message; an empty path and an absent
        /// one look the same to the receiver.
        /// </summary>
        private string _assemblyPath = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"assemblyPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string assemblyPath
        {
            get { return _assemblyPath; }
            set { _assemblyPath = value; }
        }

        private string _fullMethodName = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"fullMethodName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string fullMethodName
        {
            get { return _fullMethodName; }
            set { _fullMethodName = value; }
        }

        /// <summary>
        /// Unsigned and written as a plain varint. 0 is the default and is not sent.
        /// </summary>
        private uint _classToken;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"classToken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint classToken
        {
            get { return _classToken; }
            set { _classToken = value; }
        }

        private uint _methodToken;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"methodToken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint methodToken
        {
            get { return _methodToken; }
            set { _methodToken = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        #region IExtensible Members

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }

    /// <summary>
    /// Container for the controller -> ee response.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MethodToInstrumentResponse")]
    internal sealed class MethodToInstrumentResponse : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// false is the default, so only a true value adds bytes to the reply. A reply with nothing
        /// set reads with both flags false.
        /// </summary>
        private bool _shouldInstrument;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"shouldInstrument", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        public bool shouldInstrument
        {
            get { return _shouldInstrument; }
            set { _shouldInstrument = value; }
        }

        private bool _shouldInstrumentClass;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"shouldInstrumentClass", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        public bool shouldInstrumentClass
        {
            get { return _shouldInstrumentClass; }
            set { _shouldInstrumentClass = value; }
        }

        /// <summary>
        /// The enum is written as the varint of its underlying value. Its default, the value 0, is
        /// omitted, so a receiver that gets no tag 3 sees default(MethodTransformationType).
        /// </summary>
        private global::AlviRel.Agent.Conf.MethodTransformationType _transformationType = default(global::AlviRel.Agent.Conf.MethodTransformationType);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"transformationType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(global::AlviRel.Agent.Conf.MethodTransformationType))]
        public global::AlviRel.Agent.Conf.MethodTransformationType transformationType
        {
            get { return _transformationType; }
            set { _transformationType = value; }
        }

        /// <summary>
        /// Repeated strings under tag 4. Each name is written as its own field, order is kept, and
        /// duplicates are not removed.
        /// </summary>
        private readonly List<string> _interceptorClassNames = new List<string>();
        [global::ProtoBuf.ProtoMember(4, Name = @"interceptorClassNames", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> interceptorClassNames
        {
            get { return _interceptorClassNames; }
        }

        /// <summary>
        /// Readonly like the list above, so callers add ids to it rather than replacing it.
        /// </summary>
        private readonly List<int> _transformationContextIds = new List<int>();

        /// <summary>
        /// Not marked IsPacked, so each int is written with its own tag as a varint. For example,
        /// ids 1, 2 and 3 take three tag-value pairs, six bytes in all.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name = @"transformationContextIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> transformationContextIds
        {
            get { return _transformationContextIds; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        #region IExtensible Members

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }
}
