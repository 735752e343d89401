/*
 * Defines the options message for a class or method browse request, serialized with protobuf-net
 * under the contract name ClassMethodBrowserConfig. Each property maps to a numbered wire field.
 * Strings start empty and booleans start false, and the DefaultValue attributes match those
 * starting values, so unchanged fields are left off the wire. Fields the type does not declare are
 * kept in the extension object, so they survive a read-then-write round trip.
 * TransientEventData.OperationParameter carries one of these.
 */
namespace com.ralbevel.ee.dto.pb
{
    [System.Serializable, global::ProtoBuf.ProtoContract(Name="ClassMethodBrowserConfig")]
    internal class ClassMethodBrowserConfig : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as string.Empty so that a message with no field 2 reads back empty, not null.
        /// This matches DefaultValue(""), which lets protobuf-net skip the field when it is still
        /// empty.
        /// </summary>
        private string _matchType = string.Empty;
        private string _targetClassName = string.Empty;
        /// <summary>
        /// Stays null unless the sender included field 1, so readers must check for null before
        /// using it.
        /// </summary>
        private StringMatch _packageFilter;
        private bool _methodInfoOperation;
        private bool _allInstrumentedClasses;
        private string _transientSessionId = string.Empty;
        private string _transientSessionOpId = string.Empty;
        /// <summary>
        /// Holds fields with tag numbers this class does not declare, so they can be written out
        /// again unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// The tag number, not the declaration order, identifies the field on the wire, which is
        /// why packageFilter is 1 although it is declared third. Changing any tag breaks
        /// compatibility with peers that use the existing numbers.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="packageFilter", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue((string) null)]
        public StringMatch packageFilter
        {
            get
            {
                return this._packageFilter;
            }
            set
            {
                this._packageFilter = value;
            }
        }

        [System.ComponentModel.DefaultValue(""), global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="matchType", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string matchType
        {
            get
            {
                return this._matchType;
            }
            set
            {
                this._matchType = value;
            }
        }

        [System.ComponentModel.DefaultValue(""), global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="targetClassName", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string targetClassName
        {
            get
            {
                return this._targetClassName;
            }
            set
            {
                this._targetClassName = value;
            }
        }

        /// <summary>
        /// A value of false equals the declared default and is not written. A reader that gets no
        /// field 4 therefore sees false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="methodInfoOperation", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue(false)]
        public bool methodInfoOperation
        {
            get
            {
                return this._methodInfoOperation;
            }
            set
            {
                this._methodInfoOperation = value;
            }
        }

        [System.ComponentModel.DefaultValue(false), global::ProtoBuf.ProtoMember(5, IsRequired=false, Name="allInstrumentedClasses", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public bool allInstrumentedClasses
        {
            get
            {
                return this._allInstrumentedClasses;
            }
            set
            {
                this._allInstrumentedClasses = value;
            }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired=false, Name="transientSessionId", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue("")]
        public string transientSessionId
        {
            get
            {
                return this._transientSessionId;
            }
            set
            {
                this._transientSessionId = value;
            }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired=false, Name="transientSessionOpId", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue("")]
        public string transientSessionOpId
        {
            get
            {
                return this._transientSessionOpId;
            }
            set
            {
                this._transientSessionOpId = value;
            }
        }

        /// <summary>
        /// Creates the extension store on first use only when createIfMissing is true. protobuf-net
        /// writes unknown fields into it and reads them back from it.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
