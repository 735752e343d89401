/*
 * Describes one transient event: session, operation and node identifiers, followed by the
 * operation's parameters (npv) and results (data). The strings start empty and nodeId starts at 0,
 * and values equal to those defaults are not written. The two lists are getter-only and are filled
 * by appending. The nested OperationParameter wraps a ClassMethodBrowserConfig. The nested
 * OperationResult holds optional class-browse, method-browse and entry-point discovery results.
 * These events travel in lists inside TransientEventDataList and ResponsePiggyBackObject.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [global::ProtoBuf.ProtoContract(Name="TransientEventData"), System.Serializable]
    internal class TransientEventData : global::ProtoBuf.IExtensible
    {
        private string _sessionId = string.Empty;
        private string _sessionType = string.Empty;
        private string _operation = string.Empty;
        /// <summary>
        /// A plain long whose default is 0. A message with no field 4 reads back as 0, so 0 cannot
        /// be told apart from "not sent".
        /// </summary>
        private long _nodeId;
        private string _opId = string.Empty;
        private string _transientBTSessionId = string.Empty;
        private string _transientBTSessionOperationId = string.Empty;
        private readonly List<OperationParameter> _npv = new List<OperationParameter>();
        private readonly List<OperationResult> _data = new List<OperationResult>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="sessionId", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue("")]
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

        [System.ComponentModel.DefaultValue(""), global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="sessionType", DataFormat=global::ProtoBuf.DataFormat.Default)]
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

        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="operation", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue("")]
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
        /// TwosComplement writes the long as a plain varint. For example, 300 takes two bytes and
        /// -1 takes ten, because negative values are sign-extended to 64 bits. Zero matches
        /// DefaultValue(0L) and is omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="nodeId", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), System.ComponentModel.DefaultValue(0L)]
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

        [global::ProtoBuf.ProtoMember(5, IsRequired=false, Name="opId", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue("")]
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

        /// <summary>
        /// Tags 6 and 7 carry the pair of transient session identifiers. They parallel
        /// transientSessionId and transientSessionOpId in ClassMethodBrowserConfig, but nothing
        /// here copies one to the other.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired=false, Name="transientBTSessionId", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue("")]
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

        [global::ProtoBuf.ProtoMember(7, IsRequired=false, Name="transientBTSessionOperationId", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue("")]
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
        /// Repeated field 8, each element one OperationParameter record. Because there is no
        /// setter, callers fill it with Add. Deserializing into a reused instance appends to any
        /// existing entries.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired=false, Name="npv", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<OperationParameter> npv
        {
            get
            {
                return this._npv;
            }
        }

        /// <summary>
        /// Repeated field 9, each element one OperationResult. It follows the same append-only rule
        /// as npv.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired=false, Name="data", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<OperationResult> data
        {
            get
            {
                return this._data;
            }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// A wrapper message whose only field is the browse configuration at tag 1. The field is
        /// null unless set, and a null value is not written.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name="OperationParameter"), Serializable]
        public class OperationParameter : global::ProtoBuf.IExtensible
        {
            private ClassMethodBrowserConfig _classMethodBrowserConfig;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="classMethodBrowserConfig", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue((string) null)]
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

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Has three optional result slots at tags 1 to 3, each null until set. Nothing here limits
        /// how many are filled, so a reader has to check each slot for null rather than assume
        /// exactly one is present.
        /// </summary>
        [Serializable, global::ProtoBuf.ProtoContract(Name="OperationResult")]
        public class OperationResult : global::ProtoBuf.IExtensible
        {
            private ClassBrowseOperationResult _classBrowseOperationResult;
            private MethodBrowseOperationResult _methodBrowseOperationResult;
            private EntryPointDiscoveryResult _entryPointDiscoveryResult;
            private global::ProtoBuf.IExtension extensionObject;

            [System.ComponentModel.DefaultValue((string) null), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="classBrowseOperationResult", DataFormat=global::ProtoBuf.DataFormat.Default)]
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

            [System.ComponentModel.DefaultValue((string) null), global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="methodBrowseOperationResult", DataFormat=global::ProtoBuf.DataFormat.Default)]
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

            /// <summary>
            /// Tag 3 points to an EntryPointDiscoveryResult, which in turn lists
            /// EntryPointDiscoveryInfo records.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="entryPointDiscoveryResult", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue((string) null)]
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

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }
        }
    }
}
