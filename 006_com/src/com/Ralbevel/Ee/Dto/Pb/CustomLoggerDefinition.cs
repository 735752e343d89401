/*
 * Defines a protobuf-net message with six optional fields: two nested messages under tags 1 and 2,
 * two integer indexes, a name and a disable flag. Each scalar field keeps a nullable backing
 * value, so "never set" is distinct from "set to the default". The public getter hides that
 * difference by returning the default, while the matching Specified property and the
 * ShouldSerialize and Reset methods expose it to the serializers. Fields this contract does not
 * declare are kept in an extension object managed by protobuf-net.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CustomLoggerDefinition")]
    internal class CustomLoggerDefinition : global::ProtoBuf.IExtensible
    {
	    public CustomLoggerDefinition() {}
	    /// <summary>
	    /// Nested messages are reference types, so null alone marks them absent and they need no
	    /// Specified companion.
	    /// </summary>
	    private APersistentObject _parent;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(APersistentObject))]
        public APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        private POJOMethodDefinition _definition;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"definition", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(POJOMethodDefinition))]
        public POJOMethodDefinition definition
        {
            get { return _definition; }
            set { _definition = value; }
        }
        /// <summary>
        /// Null means the index was never set; the getter then reports 0, so read
        /// methodParamExceptionIndexSpecified to tell an unset index from index 0.
        /// </summary>
        private int? _methodParamExceptionIndex;
        /// <summary>
        /// TwosComplement writes a plain varint, so a negative index takes ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"methodParamExceptionIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int methodParamExceptionIndex
        {
            get { return _methodParamExceptionIndex ?? default(int); }
            set { _methodParamExceptionIndex = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool methodParamExceptionIndexSpecified
        {
            get { return _methodParamExceptionIndex != null; }
            // Only a change of state has an effect. True on an unset field stores the getter's
            // fallback of 0, so the field is then written. False on a set field clears it back to
            // null. Asking for the state it already has does nothing, so a stored value is never
            // overwritten.
            set { if(value == (_methodParamExceptionIndex==null)) _methodParamExceptionIndex = value ? this.methodParamExceptionIndex : (int?)null; }
        }
        /// <summary>
        /// protobuf-net and the component model find these two methods by name, so renaming them
        /// stops unset fields from being skipped or reset.
        /// </summary>
        private bool ShouldSerializemethodParamExceptionIndex() { return methodParamExceptionIndexSpecified; }
        private void ResetMethodParamExceptionIndex() { methodParamExceptionIndexSpecified = false; }

        private string _name;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            // An unset name reads as an empty string, yet nameSpecified stays false and nothing is
            // written until a value, even an empty one, is assigned.
            get { return _name ?? ""; }
            set { _name = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool nameSpecified
        {
            get { return _name != null; }
            set { if(value == (_name==null)) _name = value ? this.name : (string)null; }
        }
        private bool ShouldSerializename() { return nameSpecified; }
        private void ResetName() { nameSpecified = false; }

        private bool? _disable;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"disable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool disable
        {
            get { return _disable ?? default(bool); }
            // Assigning false still marks the flag as set, so an explicit false is written while
            // an untouched flag is not.
            set { _disable = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool disableSpecified
        {
            get { return _disable != null; }
            set { if(value == (_disable==null)) _disable = value ? this.disable : (bool?)null; }
        }
        private bool ShouldSerializedisable() { return disableSpecified; }
        private void ResetDisable() { disableSpecified = false; }

        private int? _methodParamMessageIndex;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"methodParamMessageIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int methodParamMessageIndex
        {
            get { return _methodParamMessageIndex ?? default(int); }
            set { _methodParamMessageIndex = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool methodParamMessageIndexSpecified
        {
            get { return _methodParamMessageIndex != null; }
            set { if(value == (_methodParamMessageIndex==null)) _methodParamMessageIndex = value ? this.methodParamMessageIndex : (int?)null; }
        }
        private bool ShouldSerializemethodParamMessageIndex() { return methodParamMessageIndexSpecified; }
        private void ResetMethodParamMessageIndex() { methodParamMessageIndexSpecified = false; }

  /// <summary>
  /// protobuf-net creates this lazily to hold fields whose tags the contract does not declare, so
  /// they survive a read and write round trip; with createIfMissing false, the current object,
  /// possibly null, is returned.
  /// </summary>
  private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
