/*
 * Describes how a matched method is rewritten: a transformation kind plus parallel lists of
 * interceptor class names and context ids, serialized with protobuf-net. The argument constructors
 * add exactly one interceptor and one context id, so index i of each list belongs together.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace AlviRel.Agent.Conf
{
    [Serializable()]
    [ProtoContract(Name = @"MethodTransformation")]
    public class MethodTransformation : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Uses CLASSIC, the same kind the parameterless constructor leaves in type.
        /// </summary>
        public MethodTransformation(String interceptorClassName, int transformationContextId = -1)
            : this(MethodTransformationType.CLASSIC, interceptorClassName, transformationContextId)
        { }

        public MethodTransformation(MethodTransformationType transformationType, String interceptorClassNames, int transformationContextId = -1)
        {
            type = transformationType;
            // The name is added even if null. Both lists grow together, so adding to one without
            // the other breaks the pairing by index.
            interceptors.Add(interceptorClassNames);
            context_ids.Add(transformationContextId);
        }

        public MethodTransformation()
        {
        }

        private MethodTransformationType _type = MethodTransformationType.CLASSIC;
        [ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(MethodTransformationType.CLASSIC)]
        public MethodTransformationType type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The lists have getters only; protobuf-net fills them during deserialization by adding to
        /// the existing instance. Being readonly and initialized here, they are never null.
        /// </summary>
        private readonly List<String> _interceptors = new List<String>();
        [ProtoMember(2, Name = @"interceptors", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<String> interceptors
        {
            get { return _interceptors; }
        }

        private readonly List<int> _context_ids = new List<int>();
        [ProtoMember(3, Name = @"context_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> context_ids
        {
            get { return _context_ids; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
