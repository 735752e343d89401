/*
 * Defines the protobuf-net contract for a caller stack: an ordered, repeated list of CallElement
 * messages at tag 2, plus an extension store that keeps unmapped wire fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, ProtoContract(Name=@"CallerStack")]
    internal partial class CallerStack : IExtensible {
        /// <summary>
        /// The list has only a getter, so reads append into it; the order on the wire follows the
        /// list order.
        /// </summary>
        private readonly List<CallElement> _callElements = new List<CallElement>();
        [ProtoMember(2, Name=@"callElements", DataFormat = DataFormat.Default)]
        public List<CallElement> CallElements
        {
            get
            {
                return _callElements;
            }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
