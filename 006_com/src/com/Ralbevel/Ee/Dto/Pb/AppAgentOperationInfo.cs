/*
 * Defines a protobuf-net message with two repeated fields: operations to add (tag 2) and ids of
 * operations to cancel (tag 3). Both lists are readonly, created up front and exposed without
 * setters. They are therefore never null and are filled in place, with deserialization appending
 * to them.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable]
    [ProtoContract(Name = "AppAgentOperationInfo")]
    internal class AppAgentOperationInfo : IExtensible
    {
        private IExtension extensionObject;
        private readonly List<AppAgentOperation> _newOperations = new List<AppAgentOperation>();
        private readonly List<long> _cancelOperationIds = new List<long>();

        public AppAgentOperationInfo()
        {
        }

        [ProtoMember(2, Name = "newOperations", DataFormat = DataFormat.Default)]
        public List<AppAgentOperation> newOperations
        {
            get { return _newOperations; }
        }

        /// <summary>
        /// Each id is written as its own tagged varint, and an empty list writes nothing.
        /// </summary>
        [ProtoMember(3, Name = "cancelOperationIds", DataFormat = DataFormat.TwosComplement)]
        public List<long> cancelOperationIds
        {
            get { return _cancelOperationIds; }
        }

        /// <summary>
        /// Holds unknown wire fields so they survive a round trip.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
