/*
 * Defines the protobuf-net contract that bundles a CallGraph (tag 3) with a repeated list of
 * DotnetCallElementWrapper entries (tag 2); unmapped wire fields go to an extension store.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, ProtoContract(Name=@"DotnetCallGraphWrapper")]
    internal partial class DotnetCallGraphWrapper : IExtensible {
        /// <summary>
        /// Null means there is no call graph, and DefaultValue(null) keeps it off the wire.
        /// </summary>
        private CallGraph _callGraph;
        /// <summary>
        /// The list is readonly and has only a getter, so deserialization appends into it rather
        /// than replacing it.
        /// </summary>
        private readonly List<DotnetCallElementWrapper> _callElementWrappers = new List<DotnetCallElementWrapper>();
        [ProtoMember(2, Name=@"callElementWrappers", DataFormat = DataFormat.Default)]
        public List<DotnetCallElementWrapper> CallElementWrappers
        {
            get { return _callElementWrappers; }
        }
        [ProtoMember(3, IsRequired = false, Name=@"callGraph", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public CallGraph CallGraph
        {
            get { return _callGraph; }
            set { _callGraph = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    }
}
