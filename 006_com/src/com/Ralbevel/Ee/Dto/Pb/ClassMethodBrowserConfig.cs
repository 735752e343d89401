/*
 * Holds the seven optional fields of the protobuf-net message ClassMethodBrowserConfig: a nested
 * StringMatch filter, a matchType and targetClassName string, two boolean flags, and a transient
 * session id and operation id. Each property only reads or writes its backing field. The
 * [DefaultValue] attributes match the field initializers, so protobuf-net omits any field still at
 * its default, and a reader that never sees that field keeps the same default.
 * TransientEventData.OperationParameter carries an instance of this message.
 */
using System;
using System.ComponentModel;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable]
    [ProtoBuf.ProtoContract(Name = "ClassMethodBrowserConfig")]
    internal class ClassMethodBrowserConfig : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null means no filter is set. Nothing is written for tag 1 while it stays null, so a
        /// message read back without that field also yields null.
        /// </summary>
        private StringMatch _packageFilter = null;
        private string _matchType = "";
        private string _targetClassName = "";
        private bool _methodInfoOperation = false;
        private bool _allInstrumentedClasses = false;
        private string _transientSessionId = "";
        private string _transientSessionOpId = "";

        /// <summary>
        /// Tags 1 to 7 identify the fields on the wire. Renaming a property leaves encoded data
        /// readable, but changing a tag number breaks compatibility with data and peers that use
        /// the current numbers.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = "packageFilter", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public StringMatch packageFilter
        {
            get { return this._packageFilter; }
            set { this._packageFilter = value; }
        }

        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = "matchType", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string matchType
        {
            get { return this._matchType; }
            set { this._matchType = value; }
        }

        [ProtoBuf.ProtoMember(3, IsRequired = false, Name = "targetClassName", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string targetClassName
        {
            get { return this._targetClassName; }
            set { this._targetClassName = value; }
        }

        /// <summary>
        /// A false flag matches its default and is left off the wire, so only a true value costs
        /// any bytes.
        /// </summary>
        [ProtoBuf.ProtoMember(4, IsRequired = false, Name = "methodInfoOperation", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        public bool methodInfoOperation
        {
            get { return this._methodInfoOperation; }
            set { this._methodInfoOperation = value; }
        }

        [ProtoBuf.ProtoMember(5, IsRequired = false, Name = "allInstrumentedClasses", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        public bool allInstrumentedClasses
        {
            get { return this._allInstrumentedClasses; }
            set { this._allInstrumentedClasses = value; }
        }

        [ProtoBuf.ProtoMember(6, IsRequired = false, Name = "transientSessionId", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string transientSessionId
        {
            get { return this._transientSessionId; }
            set { this._transientSessionId = value; }
        }

        [ProtoBuf.ProtoMember(7, IsRequired = false, Name = "transientSessionOpId", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string transientSessionOpId
        {
            get { return this._transientSessionOpId; }
            set { this._transientSessionOpId = value; }
        }
        /// <summary>
        /// Stores fields that this contract does not know, so they survive a decode and re-encode.
        /// It stays null until protobuf-net asks for it with createIfMissing set to true.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// This is an explicit interface implementation, so it is reached only through IExtensible,
        /// normally by protobuf-net itself. The shared helper creates the store on demand through
        /// the ref parameter.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
