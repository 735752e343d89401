/*
 * Defines the TransientEventData protobuf-net message: seven scalar fields (sessionId,
 * sessionType, operation, the long nodeId, opId and two transientBT identifiers) followed by two
 * repeated nested messages, npv of OperationParameter and data of OperationResult.
 * OperationParameter wraps an optional ClassMethodBrowserConfig, and OperationResult has three
 * optional slots for a class-browse, method-browse or entry-point discovery result. Scalars carry
 * [DefaultValue] attributes matching their initializers, so default values are left off the wire,
 * and both lists are readonly and filled by adding items. ResponsePiggyBackObject and
 * TransientEventDataList carry lists of this message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable]
    [ProtoBuf.ProtoContract(Name = "TransientEventData")]
    internal class TransientEventData : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Declaration order differs from tag order: nodeId is declared third but carries tag 4,
        /// after operation. Only the tag numbers decide the encoding, so reordering these
        /// declarations changes nothing on the wire.
        /// </summary>
        private string _sessionId = "";
        private string _sessionType = "";
        private long _nodeId = 0L;
        private string _operation = "";
        private string _opId = "";
        private string _transientBTSessionId = "";
        private string _transientBTSessionOperationId = "";

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = "sessionId", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string sessionId
        {
            get { return this._sessionId; }
            set { this._sessionId = value; }
        }

        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = "sessionType", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string sessionType
        {
            get { return this._sessionType; }
            set { this._sessionType = value; }
        }

        [ProtoBuf.ProtoMember(3, IsRequired = false, Name = "operation", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string operation
        {
            get { return this._operation; }
            set { this._operation = value; }
        }

        /// <summary>
        /// TwosComplement writes nodeId as a plain varint, not zigzag. A value of 300 takes two
        /// bytes, any negative id takes ten, and 0 is skipped entirely because it equals the
        /// default.
        /// </summary>
        [ProtoBuf.ProtoMember(4, IsRequired = false, Name = "nodeId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(0L)]
        public long nodeId
        {
            get { return this._nodeId; }
            set { this._nodeId = value; }
        }

        [ProtoBuf.ProtoMember(5, IsRequired = false, Name = "opId", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string opId
        {
            get { return this._opId; }
            set { this._opId = value; }
        }

        [ProtoBuf.ProtoMember(6, IsRequired = false, Name = "transientBTSessionId", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string transientBTSessionId
        {
            get { return this._transientBTSessionId; }
            set { this._transientBTSessionId = value; }
        }

        [ProtoBuf.ProtoMember(7, IsRequired = false, Name = "transientBTSessionOperationId", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string transientBTSessionOperationId
        {
            get { return this._transientBTSessionOperationId; }
            set { this._transientBTSessionOperationId = value; }
        }

        /// <summary>
        /// Getter-only, so deserialization appends decoded OperationParameter elements in wire
        /// order. An empty list produces no bytes for tag 8.
        /// </summary>
        private readonly List<OperationParameter> _npv = new List<OperationParameter>();
        [ProtoBuf.ProtoMember(8, Name = "npv", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<OperationParameter> npv
        {
            get { return this._npv; }
        }

        /// <summary>
        /// Tag 9 holds the OperationResult elements, built the same way as npv: never null,
        /// appended in wire order, and absent on the wire when empty.
        /// </summary>
        private readonly List<OperationResult> _data = new List<OperationResult>();
        [ProtoBuf.ProtoMember(9, Name = "data", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<OperationResult> data
        {
            get { return this._data; }
        }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// This is a nested class, so its CLR name is TransientEventData.OperationParameter, while
        /// its protobuf contract name stays OperationParameter.
        /// </summary>
        [Serializable]
        [ProtoBuf.ProtoContract(Name = "OperationParameter")]
        public class OperationParameter : ProtoBuf.IExtensible
        {
            /// <summary>
            /// A null config writes nothing for tag 1, so an OperationParameter without a config
            /// encodes as an empty message.
            /// </summary>
            private ClassMethodBrowserConfig _classMethodBrowserConfig = null;
            [ProtoBuf.ProtoMember(1, IsRequired = false, Name = "classMethodBrowserConfig", DataFormat = ProtoBuf.DataFormat.Default)]
            [DefaultValue(null)]
            public ClassMethodBrowserConfig classMethodBrowserConfig
            {
                get { return this._classMethodBrowserConfig; }
                set { this._classMethodBrowserConfig = value; }
            }
            private ProtoBuf.IExtension extensionObject;

            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }
        }

        [Serializable]
        [ProtoBuf.ProtoContract(Name = "OperationResult")]
        public class OperationResult : ProtoBuf.IExtensible
        {
            /// <summary>
            /// The three result slots are separate optional fields, not a protobuf oneof. The code
            /// does not stop more than one of them from being set, and every slot that is not null
            /// gets written.
            /// </summary>
            private ClassBrowseOperationResult _classBrowseOperationResult = null;
            [ProtoBuf.ProtoMember(1, IsRequired = false, Name = "classBrowseOperationResult", DataFormat = ProtoBuf.DataFormat.Default)]
            [DefaultValue(null)]
            public ClassBrowseOperationResult classBrowseOperationResult
            {
                get { return this._classBrowseOperationResult; }
                set { this._classBrowseOperationResult = value; }
            }
            private MethodBrowseOperationResult _methodBrowseOperationResult = null;
            [ProtoBuf.ProtoMember(2, IsRequired = false, Name = "methodBrowseOperationResult", DataFormat = ProtoBuf.DataFormat.Default)]
            [DefaultValue(null)]
            public MethodBrowseOperationResult methodBrowseOperationResult
            {
                get { return this._methodBrowseOperationResult; }
                set { this._methodBrowseOperationResult = value; }
            }
            private EntryPointDiscoveryResult _entryPointDiscoveryResult = null;
            [ProtoBuf.ProtoMember(3, IsRequired = false, Name = "entryPointDiscoveryResult", DataFormat = ProtoBuf.DataFormat.Default)]
            [DefaultValue(null)]
            public EntryPointDiscoveryResult entryPointDiscoveryResult
            {
                get { return this._entryPointDiscoveryResult; }
                set { this._entryPointDiscoveryResult = value; }
            }
            /// <summary>
            /// Each nested message keeps its own unknown-field store, so unknown fields are
            /// preserved at every level of the tree.
            /// </summary>
            private ProtoBuf.IExtension extensionObject;

            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }
        }
    }
}
