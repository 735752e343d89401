using System;
using System.Xml.Serialization;
using System.ComponentModel;
namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Used when class level policies are set to manually
    /// configure transactions at a class level. Manual policies
    /// disable the default custom, method, content type and servlet
    /// policies. Agents identified using class are responsible for
    /// setting business transaction names at runtime
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CustomMatchPointDefinition")]
    internal class CustomMatchPointDefinition : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Every optional field tracks presence through a null value so an unset flag is not
        /// confused with false.
        /// </summary>
        private AAppComponentConfigObject _parent;
        private string _businessTransactionName;
        private string _entryPointType;
        private bool? _background;
        private bool? _enabled;
        /// <summary>
        /// reference to the parent class match point definition config object
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AAppComponentConfigObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// name of the transactions that are identified when in manual mode.
        /// Format of the identified transaction will be in the form of:
        /// [BT Name] or [Class Name]|[BT Name] depending on whether method
        /// resolution is enabled
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"businessTransactionName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string businessTransactionName
        {
            // Returns "" when unset; use businessTransactionNameSpecified to tell unset from an
            // explicitly empty name.
            get { return _businessTransactionName ?? ""; }
            set { _businessTransactionName = value; }
        }
        /// <summary>Gets or sets whether the value of businessTransactionName is set</summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool businessTransactionNameSpecified
        {
            get { return _businessTransactionName != null; }
            // Only changes state when it differs: true on an unset name stores "", false clears to
            // null, and repeats leave the stored value alone.
            set { if (value == (_businessTransactionName == null)) _businessTransactionName = value ? businessTransactionName : null; }
        }
        private bool ShouldSerializebusinessTransactionName() { return businessTransactionNameSpecified; }
        private void ResetbusinessTransactionName() { businessTransactionNameSpecified = false; }

        /// <summary>
        /// Field number 3 is not used in this contract; the numbers 4, 5 and 6 must stay as they
        /// are for wire compatibility, and 3 should not be reused carelessly.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"entryPointType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string entryPointType
        {
            get { return _entryPointType ?? ""; }
            set { _entryPointType = value; }
        }
        /// <summary>Gets or sets whether the value of entryPointType is set</summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool entryPointTypeSpecified
        {
            get { return _entryPointType != null; }
            set { if (value == (_entryPointType == null)) _entryPointType = value ? entryPointType : null; }
        }
        private bool ShouldSerializeentryPointType() { return entryPointTypeSpecified; }
        private void ResetentryPointType() { entryPointTypeSpecified = false; }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"background", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool background
        {
            get { return _background ?? default(bool); }
            set { _background = value; }
        }
        /// <summary>Gets or sets whether the value of background is set</summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool backgroundSpecified
        {
            get { return _background != null; }
            set { if (value == (_background == null)) _background = value ? background : (bool?)null; }
        }
        private bool ShouldSerializebackground() { return backgroundSpecified; }
        private void Resetbackground() { backgroundSpecified = false; }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool enabled
        {
            // Unset reads as false, the same as an explicit false; only enabledSpecified shows
            // whether the sender stated it.
            get { return _enabled ?? default(bool); }
            set { _enabled = value; }
        }
        /// <summary>Gets or sets whether the value of enabled is set</summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool enabledSpecified
        {
            get { return _enabled != null; }
            // Setting true on an unset flag stores false and marks it present, so it will then be
            // serialized.
            set { if (value == (_enabled == null)) _enabled = value ? enabled : (bool?)null; }
        }
        /// <summary>
        /// Found by protobuf-net through its name; it must match the property name exactly to take
        /// effect.
        /// </summary>
        private bool ShouldSerializeenabled() { return enabledSpecified; }
        private void Resetenabled() { enabledSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
