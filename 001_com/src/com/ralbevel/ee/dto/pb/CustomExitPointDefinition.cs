/*
 * Describes an exit point as a protobuf-net message: its owning configuration object, an
 * instrumentation point, a list of gatherer configurations, an enabled flag, a type string and a
 * turbo-exit flag. Optional scalars live in nullable or string fields where null means absent. The
 * public properties fall back to false or "", and the Specified properties expose or clear
 * presence. protobuf-net consults the ShouldSerialize methods, so each scalar is written only when
 * present.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ProtoBuf;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"CustomExitPointDefinition")]
    internal  class CustomExitPointDefinition : global::ProtoBuf.IExtensible
    {
        private AAppComponentConfigObject _parent;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(AAppComponentConfigObject))]
        public AAppComponentConfigObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        private InstrumentationPoint _instrumentationPoint;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"instrumentationPoint", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(InstrumentationPoint))]
        public InstrumentationPoint InstrumentationPoint
        {
            get { return _instrumentationPoint; }
            set { _instrumentationPoint = value; }
        }
        /// <summary>
        /// The list is readonly and created with the object, so it is never null. Because there is
        /// no setter, deserialization appends decoded repeated entries into this same list, and
        /// callers must add or clear items in place.
        /// </summary>
        private readonly List<MethodInvocationDataGathererConfig> _exitPointIdentifiers = new List<MethodInvocationDataGathererConfig>();
        [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"exitPointIdentifiers", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<MethodInvocationDataGathererConfig> ExitPointIdentifiers
        {
            get { return _exitPointIdentifiers; }
        }

        /// <summary>
        /// Null means the field was absent. Assigning Enabled = false still stores false, so
        /// EnabledSpecified becomes true and the false is written out, unlike a field that was
        /// never set.
        /// </summary>
        private bool? _enabled;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Enabled
        {
            get { return _enabled ?? false; }
            set { _enabled = value; }
        }
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool EnabledSpecified
        {
            get { return _enabled != null; }
            // Setting the flag to true when unset stores false, which is the getter's fallback.
            // Setting it to false clears the field to null, and other calls do nothing.
            set { if (value == (_enabled== null)) _enabled = value ? (bool?)Enabled : null; }
        }
        private bool ShouldSerializeEnabled() { return EnabledSpecified; }
        private void ResetEnabled() { EnabledSpecified = false; }

        /// <summary>
        /// Assigning null through Type clears presence. Assigning "" keeps presence, so an
        /// explicitly empty type is still serialized.
        /// </summary>
        private string _type;
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Type
        {
            get { return _type ?? ""; }
            set { _type = value; }
        }
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool TypeSpecified
        {
            get { return _type != null; }
            set { if (value == (_type== null)) _type = value ? Type : null; }
        }
        private bool ShouldSerializeType() { return TypeSpecified; }
        private void ResetType() { TypeSpecified = false; }

        private bool? _turboExit;
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"turboExit", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool TurboExit
        {
            get { return _turboExit ?? false; }
            set { _turboExit = value; }
        }
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool TurboExitSpecified
        {
            get { return _turboExit != null; }
            set { if (value == (_turboExit== null)) _turboExit = value ? (bool?)TurboExit : null; }
        }
        private bool ShouldSerializeTurboExit() { return TurboExitSpecified; }
        private void ResetTurboExit() { TurboExitSpecified = false; }

        /// <summary>
        /// Keeps unrecognized fields so they can be written back when the message is re-encoded.
        /// Because the member is implemented explicitly, it is reachable only through the
        /// IExtensible interface.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
