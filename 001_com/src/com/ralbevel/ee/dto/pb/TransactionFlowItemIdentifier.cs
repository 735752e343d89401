/*
 * Carries a protobuf message with two optional 64-bit integers, an optional flag and an optional
 * nested EntityDefinition. Each scalar sits in a nullable field so that unset differs from 0 or
 * false. The getters turn null into 0 or false. The Specified and ShouldSerialize members, looked
 * up by name by protobuf-net, write a field only once it has been assigned, and Reset drops it.
 * The nested message is written only when it is non-null.
 */
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    [ProtoContract(Name = "TransactionFlowItemIdentifier")]
    [System.Serializable]
    internal class TransactionFlowItemIdentifier : IExtensible
    {
        /// <summary>
        /// TwosComplement writes the long as a plain varint rather than zigzag, so a negative id
        /// takes ten bytes on the wire.
        /// </summary>
        private long? _componentId = null;
        [ProtoMember(1, IsRequired = false, Name = @"componentId", DataFormat = DataFormat.TwosComplement)]
        public long ComponentId
        {
            get { return _componentId ?? default(long); }
            set { _componentId = value; }
        }

        [XmlIgnoreAttribute]
        [Browsable(false)]
        public bool ComponentIdSpecified
        {
            get { return this._componentId != null; }

            set
            {
                // Only a change of state acts. ComponentIdSpecified = true on a fresh object
                // stores 0, which is then written. False on a set value returns it to null. A call
                // that matches the current state does nothing, so an assigned id survives being
                // set true again.
                if (value == (_componentId == null))
                    _componentId = value ? ComponentId : (long?) null;
            }
        }

        private bool ShouldSerializeComponentId() { return this.ComponentIdSpecified; }
        private void ResetComponentId() { this.ComponentIdSpecified = false; }

        private long? _unresolvedBackendCallId = null;
        [ProtoMember(2, IsRequired = false, Name = @"unresolvedBackendCallId", DataFormat = DataFormat.TwosComplement)]
        public long UnresolvedBackendCallId
        {
            get { return _unresolvedBackendCallId ?? default(long); }
            set { _unresolvedBackendCallId = value; }
        }

        [XmlIgnoreAttribute]
        [Browsable(false)]
        public bool UnresolvedBackendCallIdSpecified
        {
            get { return this._unresolvedBackendCallId != null; }

            set
            {
                if (value == (_unresolvedBackendCallId == null))
                    _unresolvedBackendCallId = value ? UnresolvedBackendCallId : (long?) null;
            }
        }

        private bool ShouldSerializeUnresolvedBackendCallId() { return this.UnresolvedBackendCallIdSpecified; }
        private void ResetUnresolvedBackendCallId() { this.UnresolvedBackendCallIdSpecified = false; }

        private bool? _componentIdentifier = null;
        [ProtoMember(3, IsRequired = false, Name = @"componentIdentifier", DataFormat = DataFormat.Default)]
        public bool ComponentIdentifier
        {
            // An unassigned flag reads as false, the same as an explicit false. Use
            // ComponentIdentifierSpecified to tell the two apart.
            get { return _componentIdentifier ?? false; }
            set { _componentIdentifier = value; }
        }

        [XmlIgnoreAttribute]
        [Browsable(false)]
        public bool ComponentIdentifierSpecified
        {
            get { return _componentIdentifier != null; }

            set
            {
                if (value == (_componentIdentifier == null))
                    _componentIdentifier = value ? ComponentIdentifier : (bool?) null;
            }
        }

        private bool ShouldSerializeComponentIdentifier() { return this.ComponentIdentifierSpecified; }
        private void ResetComponentIdentifier() { this.ComponentIdentifierSpecified = false; }

        private EntityDefinition _entityDefinition = null;
        /// <summary>
        /// DefaultValue(null) matches the field's starting value, so an unset EntityDefinition
        /// stays out of the output.
        /// </summary>
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        [ProtoMember(4, IsRequired = false, Name = @"entityDefinition", DataFormat = DataFormat.Default)]
        public EntityDefinition EntityDefinition
        {
            get { return _entityDefinition; }
            set { _entityDefinition = value; }
        }

        #region Implementation of IExtensible
        /// <summary>
        /// This keeps unknown fields read from a message so they survive a round trip. It is
        /// created lazily on request.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
}
