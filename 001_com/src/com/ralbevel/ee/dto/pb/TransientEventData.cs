namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    /// <summary>
    /// One transient session event: identifiers, operation name, request parameters in npv and
    /// results in data.
    /// </summary>
    [global::AlviRel.ProtoBufNet.ProtoContract(Name="TransientEventData"), System.Serializable]
    internal class TransientEventData : global::AlviRel.ProtoBufNet.IExtensible
    {
        private string _sessionId = string.Empty;
        private string _sessionType = string.Empty;
        private string _operation = string.Empty;
        /// <summary>
        /// A zero node id is the default and is not written, so 0 cannot be told apart from unset.
        /// </summary>
        private long _nodeId;
        private string _opId = string.Empty;
        private string _transientBTSessionId = string.Empty;
        private string _transientBTSessionOperationId = string.Empty;
        private readonly List<OperationParameter> _npv = new List<OperationParameter>();
        private readonly List<OperationResult> _data = new List<OperationResult>();
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;

        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired=false, Name="sessionId", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), System.ComponentModel.DefaultValue("")]
        public string sessionId
        {
            get
            {
                return this._sessionId;
            }
            set
            {
                this._sessionId = value;
            }
        }

        [System.ComponentModel.DefaultValue(""), global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired=false, Name="sessionType", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public string sessionType
        {
            get
            {
                return this._sessionType;
            }
            set
            {
                this._sessionType = value;
            }
        }

        [global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired=false, Name="operation", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), System.ComponentModel.DefaultValue("")]
        public string operation
        {
            get
            {
                return this._operation;
            }
            set
            {
                this._operation = value;
            }
        }

        /// <summary>
        /// TwosComplement sends a plain varint. A negative id therefore takes ten bytes, where a
        /// zigzag format would not.
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoMember(4, IsRequired=false, Name="nodeId", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.TwosComplement), System.ComponentModel.DefaultValue(0L)]
        public long nodeId
        {
            get
            {
                return this._nodeId;
            }
            set
            {
                this._nodeId = value;
            }
        }

        [global::AlviRel.ProtoBufNet.ProtoMember(5, IsRequired=false, Name="opId", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), System.ComponentModel.DefaultValue("")]
        public string opId
        {
            get
            {
                return this._opId;
            }
            set
            {
                this._opId = value;
            }
        }

        [global::AlviRel.ProtoBufNet.ProtoMember(6, IsRequired=false, Name="transientBTSessionId", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), System.ComponentModel.DefaultValue("")]
        public string transientBTSessionId
        {
            get
            {
                return this._transientBTSessionId;
            }
            set
            {
                this._transientBTSessionId = value;
            }
        }

        [global::AlviRel.ProtoBufNet.ProtoMember(7, IsRequired=false, Name="transientBTSessionOperationId", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), System.ComponentModel.DefaultValue("")]
        public string transientBTSessionOperationId
        {
            get
            {
                return this._transientBTSessionOperationId;
            }
            set
            {
                this._transientBTSessionOperationId = value;
            }
        }

        /// <summary>
        /// Repeated parameter messages. Each one so far carries only an optional browser config.
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoMember(8, IsRequired=false, Name="npv", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public List<OperationParameter> npv
        {
            get
            {
                return this._npv;
            }
        }

        /// <summary>
        /// Each result usually fills one of its three optional sub-results. Nothing here stops
        /// several from being set or all from being null.
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoMember(9, IsRequired=false, Name="data", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public List<OperationResult> data
        {
            get
            {
                return this._data;
            }
        }

        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// A parameter wrapper around an optional ClassMethodBrowserConfig. It stays null unless
        /// assigned or decoded.
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoContract(Name="OperationParameter"), Serializable]
        public class OperationParameter : global::AlviRel.ProtoBufNet.IExtensible
        {
            private ClassMethodBrowserConfig _classMethodBrowserConfig;
            private global::AlviRel.ProtoBufNet.IExtension extensionObject;

            /// <summary>
            /// A null config is not serialized. An empty parameter still occupies a list slot.
            /// </summary>
            [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired=false, Name="classMethodBrowserConfig", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), System.ComponentModel.DefaultValue((string) null)]
            public ClassMethodBrowserConfig classMethodBrowserConfig
            {
                get
                {
                    return this._classMethodBrowserConfig;
                }
                set
                {
                    this._classMethodBrowserConfig = value;
                }
            }

            global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// A holder for one kind of operation result. Field numbers 1 to 3 identify the kind on the
        /// wire.
        /// </summary>
        [Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name="OperationResult")]
        public class OperationResult : global::AlviRel.ProtoBufNet.IExtensible
        {
            private ClassBrowseOperationResult _classBrowseOperationResult;
            private MethodBrowseOperationResult _methodBrowseOperationResult;
            private EntryPointDiscoveryResult _entryPointDiscoveryResult;
            private global::AlviRel.ProtoBufNet.IExtension extensionObject;

            /// <summary>
            /// The null default lets an unset result be skipped. Readers must test each property.
            /// </summary>
            [System.ComponentModel.DefaultValue((string) null), global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired=false, Name="classBrowseOperationResult", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
            public ClassBrowseOperationResult classBrowseOperationResult
            {
                get
                {
                    return this._classBrowseOperationResult;
                }
                set
                {
                    this._classBrowseOperationResult = value;
                }
            }

            [System.ComponentModel.DefaultValue((string) null), global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired=false, Name="methodBrowseOperationResult", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
            public MethodBrowseOperationResult methodBrowseOperationResult
            {
                get
                {
                    return this._methodBrowseOperationResult;
                }
                set
                {
                    this._methodBrowseOperationResult = value;
                }
            }

            [global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired=false, Name="entryPointDiscoveryResult", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), System.ComponentModel.DefaultValue((string) null)]
            public EntryPointDiscoveryResult entryPointDiscoveryResult
            {
                get
                {
                    return this._entryPointDiscoveryResult;
                }
                set
                {
                    this._entryPointDiscoveryResult = value;
                }
            }

            global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }
        }
    }
}
