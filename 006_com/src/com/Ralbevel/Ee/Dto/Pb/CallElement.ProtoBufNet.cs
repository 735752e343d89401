/*
 * Holds one node of a call tree as a protobuf-net contract: the invoked type, class and method,
 * line number, loop data, timings, properties, exit calls and nested child calls. Each optional
 * scalar is kept in a nullable or reference backing field. Its getter returns an empty string or
 * the type default when the field is unset, and the matching Specified flag reports whether a
 * value was set and can clear it. The collections are get-only lists created once, so a
 * deserializer fills them in place. Unrecognised fields are kept through IExtensible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using alvirel.pb.Common;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Holder of method invocation data
    /// </summary>
    [Serializable, ProtoContract(Name = @"CallElement")]
    internal class CallElement : IExtensible
    {
        private string _type;
        [ProtoMember(3, IsRequired = false, Name = @"type", DataFormat = DataFormat.Default)]
        public string Type
        {
            // Unset reads as "", the same as an explicit empty string. Use TypeSpecified to tell
            // the two apart.
            get { return _type ?? ""; }
            set { _type = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool TypeSpecified
        {
            get { return _type != null; }
            // The assignment only happens when the flag changes. For example, true on an unset
            // field stores Type, which is "", so the field becomes set to empty. False on a set
            // field stores null. Any other call leaves the value alone.
            set { if (value == (_type == null)) _type = value ? Type : (string)null; }
        }

        String _name;
        [ProtoMember(4, IsRequired = false, Name = @"name", DataFormat = DataFormat.Default)]
        public String Name
        {
            get { return _name ?? ""; }
            set { _name = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool NameSpecified
        {
            get { return _name != null; }
            // Same toggle rule as TypeSpecified: switching on an unset Name stores "", and
            // switching off discards the current value.
            set { if (value == (_name == null)) _name = value ? Name : (string)null; }
        }
        /// <summary>
        /// ResetName follows the ResetX naming convention, clearing Name back to unset through
        /// NameSpecified.
        /// </summary>
        private void ResetName() { NameSpecified = false; }

        /// <summary>
        /// The list is readonly and never null. Names can only be modified in place, and
        /// deserialization appends to this same instance.
        /// </summary>
        private readonly List<String> _names = new List<String>();
        [ProtoMember(5, Name = @"names", DataFormat = DataFormat.Default)]
        public List<String> Names
        {
            get { return _names; }
        }

        private string _className;
        [ProtoMember(6, IsRequired = false, Name = @"className", DataFormat = DataFormat.Default)]
        public string ClassName
        {
            get { return _className ?? ""; }
            set { _className = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool ClassNameSpecified
        {
            get { return _className != null; }
            set { if (value == (_className == null)) _className = value ? ClassName : (string)null; }
        }

        private string _methodName;
        [ProtoMember(7, IsRequired = false, Name = @"methodName", DataFormat = DataFormat.Default)]
        public string MethodName
        {
            get { return _methodName ?? ""; }
            set { _methodName = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool MethodNameSpecified
        {
            get { return _methodName != null; }
            set { if (value == (_methodName == null)) _methodName = value ? MethodName : (string)null; }
        }

        private int? _lineNumber;
        /// <summary>
        /// TwosComplement is plain varint encoding, so a negative line number takes ten bytes on
        /// the wire.
        /// </summary>
        [ProtoMember(8, IsRequired = false, Name = @"lineNumber", DataFormat = DataFormat.TwosComplement)]
        public int LineNumber
        {
            // An unset value reads as 0, the same as an explicit 0. LineNumberSpecified is the
            // only way to tell them apart.
            get { return _lineNumber ?? default(int); }
            set { _lineNumber = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool LineNumberSpecified
        {
            get { return _lineNumber != null; }
            set { if (value == (_lineNumber == null)) _lineNumber = value ? LineNumber : (int?)null; }
        }
        /// <summary>
        /// ShouldSerializeLineNumber follows the ShouldSerializeX convention, so serializers that
        /// honour it skip LineNumber while it is unset.
        /// </summary>
        private bool ShouldSerializeLineNumber() { return LineNumberSpecified; }
        private void ResetLineNumber() { LineNumberSpecified = false; }

        private bool? _loop;
        [ProtoMember(9, IsRequired = false, Name = @"loop", DataFormat = DataFormat.Default)]
        public bool Loop
        {
            get { return _loop ?? default(bool); }
            set { _loop = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool LoopSpecified
        {
            get { return _loop != null; }
            // The (bool?) cast gives both branches of the conditional a common nullable type, so
            // null can be stored to mark Loop as unset.
            set { if (value == (_loop == null)) _loop = value ? (bool?)Loop : null; }
        }
        private bool ShouldSerializeLoop() { return LoopSpecified; }
        private void ResetLoop() { LoopSpecified = false; }

        private int? _loopCount;
        [ProtoMember(10, IsRequired = false, Name = @"loopCount", DataFormat = DataFormat.TwosComplement)]
        public int LoopCount
        {
            get { return _loopCount ?? default(int); }
            set { _loopCount = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool LoopCountSpecified
        {
            get { return _loopCount != null; }
            // Switching the flag on for an unset LoopCount stores 0 as an explicit value.
            set { if (value == (_loopCount == null)) _loopCount = value ? LoopCount : (int?)null; }
        }

        private int? _timeSpentInMilliSec;
        [ProtoMember(11, IsRequired = false, Name = @"timeSpentInMilliSec", DataFormat = DataFormat.TwosComplement)]
        public int TimeSpentInMilliSec
        {
            get { return _timeSpentInMilliSec ?? default(int); }
            set { _timeSpentInMilliSec = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool TimeSpentInMilliSecSpecified
        {
            get { return _timeSpentInMilliSec != null; }
            set { if (value == (_timeSpentInMilliSec == null)) _timeSpentInMilliSec = value ? TimeSpentInMilliSec : (int?)null; }
        }

        /// <summary>
        /// Get-only and never null. Deserialized pairs are added to this list.
        /// </summary>
        private readonly List<NameValuePair> _properties = new List<NameValuePair>();
        [ProtoMember(12, Name = @"properties", DataFormat = DataFormat.Default)]
        public List<NameValuePair> Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// Each child is another CallElement, so a whole call tree nests recursively through this
        /// list. A serializer walks it depth-first, once per level of nesting.
        /// </summary>
        private readonly List<CallElement> _children = new List<CallElement>();
        [ProtoMember(13, Name = @"children", DataFormat = DataFormat.Default)]
        public List<CallElement> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Field numbers jump from 13 to 16 here. The wire numbers, not the declaration order,
        /// decide how data is encoded.
        /// </summary>
        private readonly List<SnapshotExitCall> _exitCalls = new List<SnapshotExitCall>();
        [ProtoMember(16, Name = @"exitCalls", DataFormat = DataFormat.Default)]
        public List<SnapshotExitCall> ExitCalls
        {
            get { return _exitCalls; }
        }

        private long? _blockTime;
        /// <summary>
        /// BlockTime and WaitTime are 64-bit and also unset-aware: an absent value reads as 0 until
        /// the matching Specified flag is true.
        /// </summary>
        [ProtoMember(17, IsRequired = false, Name = @"blockTime", DataFormat = DataFormat.TwosComplement)]
        public long BlockTime
        {
            get { return _blockTime ?? default(long); }
            set { _blockTime = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool BlockTimeSpecified
        {
            get { return _blockTime != null; }
            set { if (value == (_blockTime == null)) _blockTime = value ? BlockTime : (long?)null; }
        }

        private long? _waitTime;
        [ProtoMember(18, IsRequired = false, Name = @"waitTime", DataFormat = DataFormat.TwosComplement)]
        public long WaitTime
        {
            get { return _waitTime ?? default(long); }
            set { _waitTime = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool WaitTimeSpecified
        {
            get { return _waitTime != null; }
            set { if (value == (_waitTime == null)) _waitTime = value ? WaitTime : (long?)null; }
        }
        /// <summary>
        /// ShouldSerializeWaitTime and ResetWaitTime use the same ShouldSerializeX and ResetX
        /// conventions as LineNumber and Loop, both tied to WaitTimeSpecified.
        /// </summary>
        private bool ShouldSerializeWaitTime() { return WaitTimeSpecified; }
        private void ResetWaitTime() { WaitTimeSpecified = false; }

        /// <summary>
        /// The ids use varint encoding, one entry per element in list order.
        /// </summary>
        private readonly List<Int64> _serviceEndPointIds = new List<Int64>();
        [ProtoMember(19, Name = @"serviceEndPointIds", DataFormat = DataFormat.TwosComplement)]
        public List<Int64> ServiceEndPointIds
        {
            get { return _serviceEndPointIds; }
        }
        /// <summary>
        /// extensionObject stores fields this contract does not declare.
        /// Extensible.GetExtensionObject creates it on demand when createIfMissing is true, so
        /// unknown data can survive a read-then-write round trip.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
