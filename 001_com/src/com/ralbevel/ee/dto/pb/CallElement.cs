namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Implementing IExtensible lets fields that this class does not declare be kept in
    /// extensionObject rather than dropped.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CallElement")]
    internal class CallElement : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A null field means the value is absent; the getter then returns the ic.r fallback
        /// instead of null, so reading type cannot show whether it was set, and typeSpecified must
        /// be checked for that.
        /// </summary>
        private string _type;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string type
        {
            get { return _type ?? AlviRel.Agent.Interceptors.ic.r(1004335575, 2, null); }
            set { _type = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool typeSpecified
        {
            get { return _type != null; }
            set
            {
                // The setter changes state only when the flag differs from the current state; for
                // example, with _type null, setting true stores the getter's fallback into _type,
                // and with _type set, setting false nulls it, while true-on-set or false-on-null
                // returns at once.
                if (value != (_type == null)) return;
                _type = value ? this.type : null;
            }
        }
        /// <summary>
        /// protobuf-net finds these private members by their ShouldSerialize/Reset name prefix, so
        /// a field is written only when it holds a value, and Reset clears it back to absent.
        /// </summary>
        private bool ShouldSerializetype() { return typeSpecified; }
        private void Resettype() { typeSpecified = false; }

        private string _name;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name ?? AlviRel.Agent.Interceptors.ic.r(1004335569, 4, null); }
            set { _name = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool nameSpecified
        {
            get { return _name != null; }
            set
            {
                // Same toggle as typeSpecified: turning the flag on stores the ic.r fallback as a
                // real value.
                if (value != (_name == null)) return;
                _name = value ? this.name : null;
            }
        }
        private bool ShouldSerializename() { return nameSpecified; }
        private void Resetname() { nameSpecified = false; }

        /// <summary>
        /// Created once and never replaced, so the list is never null; an empty list writes nothing
        /// for field 5.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _names = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(5, Name=@"names", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> names
        {
            get { return _names; }
        }

        private string _className;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"className", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string className
        {
            get { return _className ?? AlviRel.Agent.Interceptors.ic.r(1004335570, 7, null); }
            set { _className = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool classNameSpecified
        {
            // This flag has no setter, so the only way to make className absent again is to assign
            // null to className.
            get { return _className != null; }
        }

        private string _methodName;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"methodName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string methodName
        {
            get { return _methodName ?? AlviRel.Agent.Interceptors.ic.r(1004335568, 5, null); }
            set { _methodName = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool methodNameSpecified
        {
            get { return _methodName != null; }
            set
            {
                if (value != (_methodName == null)) return;
                _methodName = value ? this.methodName : null;
            }
        }

        private bool ShouldSerializemethodName() { return methodNameSpecified; }

        private void ResetmethodName() { methodNameSpecified = false; }

        /// <summary>
        /// Nullable so that an unset value stays distinct from 0; ZigZag encoding keeps small
        /// negative numbers short on the wire.
        /// </summary>
        private int? _lineNumber;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"lineNumber", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int lineNumber
        {
            get { return _lineNumber ?? 0; }
            set { _lineNumber = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool lineNumberSpecified
        {
            get { return _lineNumber != null; }
            set
            {
                if (value != (_lineNumber == null)) return;
                // Turning the flag on while unset stores 0, the getter's default, which then
                // counts as present and is serialized.
                _lineNumber = value ? this.lineNumber : (int?)null;
            }
        }

        private bool ShouldSerializelineNumber() { return lineNumberSpecified; }

        private void ResetlineNumber() { lineNumberSpecified = false; }

        private bool? _loop;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"loop", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool loop
        {
            get { return _loop ?? false; }
            set { _loop = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool loopSpecified
        {
            get { return _loop != null; }
            set
            {
                if (value != (_loop == null)) return;
                // With _loop null, setting loopSpecified to true stores false as an explicit
                // value, so the field is then written even though it reads the same as before.
                _loop = value ? this.loop : (bool?)null;
            }
        }

        private bool ShouldSerializeloop() { return loopSpecified; }

        private void Resetloop() { loopSpecified = false; }

        private int? _loopCount;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"loopCount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int loopCount
        {
            // Reads 0 both when unset and when explicitly 0; loopCountSpecified tells the two
            // apart.
            get { return _loopCount ?? 0; }
            set { _loopCount = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool loopCountSpecified
        {
            get { return _loopCount != null; }
            set
            {
                if (value != (_loopCount == null)) return;
                _loopCount = value ? this.loopCount : (int?)null;
            }
        }
        private bool ShouldSerializeloopCount() { return loopCountSpecified; }
        private void ResetloopCount() { loopCountSpecified = false; }

        private int? _timeSpentInMilliSec;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"timeSpentInMilliSec", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int timeSpentInMilliSec
        {
            // The setter takes a plain int, so once assigned this value cannot be made absent
            // again through the public members.
            get { return _timeSpentInMilliSec ?? 0; }
            set { _timeSpentInMilliSec = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool timeSpentInMilliSecSpecified
        {
            // Read-only flag with no ShouldSerialize or Reset partner in this class.
            get { return _timeSpentInMilliSec != null; }
        }

        private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _properties = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
        [global::ProtoBuf.ProtoMember(12, Name=@"properties", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// Nodes of the same type nest here to any depth, so the tree has no fixed size.
        /// </summary>
        private readonly global::System.Collections.Generic.List<CallElement> _children = new global::System.Collections.Generic.List<CallElement>();
        [global::ProtoBuf.ProtoMember(13, Name=@"children", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<CallElement> children
        {
            get { return _children; }
        }

        /// <summary>
        /// Field numbers continue from 16 here; the numbers, not the member order, decide the wire
        /// layout, so they must stay as they are for existing data to read back.
        /// </summary>
        private readonly global::System.Collections.Generic.List<SnapshotExitCall> _exitCalls = new global::System.Collections.Generic.List<SnapshotExitCall>();
        [global::ProtoBuf.ProtoMember(16, Name=@"exitCalls", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<SnapshotExitCall> exitCalls
        {
            get { return _exitCalls; }
        }

        private long? _blockTime;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"blockTime", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long blockTime
        {
            // Returns 0 when unset; blockTimeSpecified shows whether a 0 was actually recorded.
            get { return _blockTime ?? 0; }
            set { _blockTime = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool blockTimeSpecified
        {
            get { return _blockTime != null; }
            set
            {
                if (value != (_blockTime == null)) return;
                _blockTime = value ? this.blockTime : (long?)null;
            }
        }
        private bool ShouldSerializeblockTime() { return blockTimeSpecified; }
        private void ResetblockTime() { blockTimeSpecified = false; }

        private long? _waitTime;
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"waitTime", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long waitTime
        {
            // Like timeSpentInMilliSec, the long setter cannot return waitTime to absent, and
            // waitTimeSpecified has no setter.
            get { return _waitTime ?? 0; }
            set { _waitTime = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool waitTimeSpecified
        {
            get { return _waitTime != null; }
        }

        private readonly global::System.Collections.Generic.List<long> _serviceEndPointIds = new global::System.Collections.Generic.List<long>();
        /// <summary>
        /// ZigZag applies to each element of the list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(19, Name=@"serviceEndPointIds", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public global::System.Collections.Generic.List<long> serviceEndPointIds
        {
            get { return _serviceEndPointIds; }
        }

        /// <summary>
        /// Filled only through GetExtensionObject; it stays null until a call passes
        /// createIfMissing as true, for example when the deserializer meets an unknown field.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
