/*
 * Defines the protobuf-net message contracts that carry IPC traffic: types named with Args are
 * internal, types named with Response are public, and InstanceInfo and the Architecture enum are
 * nested inside them. Each class only holds data; the ProtoMember tag numbers, not property names
 * or declaration order, fix the wire layout, so once peers exchange a tag it cannot be reused or
 * renumbered without breaking them. Scalar members carry a DefaultValue that protobuf-net checks
 * before writing, so a value equal to it is left off the wire and the reader keeps the field's
 * initial value. Collection members are get-only lists that the deserializer fills in place. Every
 * class also implements IExtensible, which keeps fields it does not recognise so they survive a
 * read-then-write round trip.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Holds a repeated list of PerfCounterMetricDefinition under tag 1. With no other fields, an
    /// empty list serializes to zero bytes, and the reader then gets an empty list, not null.
    /// </summary>
    [ProtoContract(Name = @"PerfCounterValuesArgs")]
    [Serializable]
    internal class PerfCounterValuesArgs : IExtensible
    {
        /// <summary>
        /// Readonly and created up front, so Definitions is never null. There is no setter for
        /// protobuf-net to call, so on read it appends decoded items to this same instance; reading
        /// into an object that already holds items adds to them instead of replacing them.
        /// </summary>
        private readonly List<PerfCounterMetricDefinition> _definitions = new List<PerfCounterMetricDefinition>();
        /// <summary>
        /// Lazily created store for fields whose tags this class does not declare. It stays null
        /// until protobuf-net or a caller asks for it with createIfMissing set to true.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor during
        /// deserialization, so field initializers run before any wire data is applied.
        /// </summary>
        public PerfCounterValuesArgs() {}
        
        [ProtoMember(1, Name = @"definitions", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<PerfCounterMetricDefinition> Definitions
        {
            get { return _definitions; }
        }

        /// <summary>
        /// An explicit implementation, so the store can only be reached through an IExtensible
        /// reference. Extensible.GetExtensionObject returns the existing object, or creates one and
        /// saves it in the ref field when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"PerfCounterValuesResponse")]
    [Serializable]
    public class PerfCounterValuesResponse : IExtensible
    {
        /// <summary>
        /// Starts as null, which matches the declared default, so an unset array is left out of the
        /// serialized message entirely.
        /// </summary>
        private byte[] _values;
        private IExtension extensionObject;
        public PerfCounterValuesResponse() {}
        
        /// <summary>
        /// Tag 1 is a length-delimited bytes field. The setter stores the caller's array reference
        /// and the getter returns it unchanged, so changing the array after assigning it changes
        /// what a later serialization writes.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"values", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(byte[]))]
        public byte[] Values
        {
            get { return _values; }
            set { _values = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"InterceptorContextArgs")]
    [Serializable]
    internal class InterceptorContextArgs : IExtensible
    {
        /// <summary>
        /// Three independent ints, each optional. A message where all three are zero serializes to
        /// nothing.
        /// </summary>
        private int _interceptorContextId;
        private int _processId;
        private int _threadId;
        private IExtension extensionObject;
        public InterceptorContextArgs() {}
        
        /// <summary>
        /// DataFormat.TwosComplement here means a plain varint. The value 300 takes two bytes (0xAC
        /// 0x02), while a negative id takes ten because the int is sign-extended to 64 bits. Zero
        /// equals the default and is not written.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"interceptorContextId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int InterceptorContextId
        {
            get { return _interceptorContextId; }
            set { _interceptorContextId = value; }
        }

        /// <summary>
        /// processId uses tag 2 only in this message. Other contracts give the same name a
        /// different tag, such as tag 1 in RegisterNodeArgs, so tags cannot be carried over between
        /// classes by property name.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"processId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ProcessId
        {
            get { return _processId; }
            set { _processId = value; }
        }

        [ProtoMember(3, IsRequired = false, Name = @"threadId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ThreadId
        {
            get { return _threadId; }
            set { _threadId = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"InterceptorContextResponse")]
    [Serializable]
    public class InterceptorContextResponse : IExtensible
    {
        /// <summary>
        /// InterceptorContextResponse is public and exposes this list through a public property, so
        /// the C# language requires Conf.ControllerConfigurationContext to be public as well.
        /// </summary>
        private readonly List<Conf.ControllerConfigurationContext> _contexts = new List<Conf.ControllerConfigurationContext>();
        private IExtension extensionObject;
        public InterceptorContextResponse() {}
        
        [ProtoMember(1, Name = @"contexts", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<Conf.ControllerConfigurationContext> Contexts
        {
            get { return _contexts; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"MethodToInstrumentArgs")]
    [Serializable]
    internal class MethodToInstrumentArgs : IExtensible
    {
        /// <summary>
        /// The initial value comes from a call to yi.l, not a literal. Deserialization overwrites
        /// it only when tag 1 is present on the wire, so when the path is absent the call's result
        /// stays in place.
        /// </summary>
        private string _assemblyPath = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((sbyte[]) null, 1289255312, '\x001b', 6);
        private string _fullMethodName = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((sbyte[]) null, 1289255318, '¸', 0);
        private uint _classToken;
        private uint _methodToken;
        private IExtension extensionObject;
        public MethodToInstrumentArgs() {}
        
        /// <summary>
        /// protobuf-net compares the value against DefaultValue("") and omits an empty string. Any
        /// non-empty value is written, including one equal to the field's initial value.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"assemblyPath", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AssemblyPath
        {
            get { return _assemblyPath; }
            set { _assemblyPath = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"fullMethodName", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string FullMethodName
        {
            get { return _fullMethodName; }
            set { _fullMethodName = value; }
        }

        /// <summary>
        /// Tag 3 holds a uint varint. An unsigned type has no sign extension, so any value up to
        /// 0xFFFFFFFF fits in at most five bytes, and zero is omitted.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"classToken", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ClassToken
        {
            get { return _classToken; }
            set { _classToken = value; }
        }
        /// <summary>
        /// Tag 4 follows the same encoding as ClassToken. The two tokens are independent fields, so
        /// a message can carry either one without the other.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = @"methodToken", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint MethodToken
        {
            get { return _methodToken; }
            set { _methodToken = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"MethodToInstrumentResponse")]
    [Serializable]
    public class MethodToInstrumentResponse : IExtensible
    {
        /// <summary>
        /// Both flags default to false and are written only when true. A reply that leaves both
        /// unset therefore reads back as false for each.
        /// </summary>
        private bool _shouldInstrument;
        private bool _shouldInstrumentClass;
        private readonly List<string> _interceptorClassNames = new List<string>();
        /// <summary>
        /// The enum's default is the member whose value is 0. That member is never written, and it
        /// is also what a reader sees when tag 3 is missing.
        /// </summary>
        private Conf.MethodTransformationType _transformationType;
        private readonly List<int> _transformationContextIds = new List<int>();
        private IExtension extensionObject;
        public MethodToInstrumentResponse() {}
        
        [ProtoMember(1, IsRequired = false, Name = @"shouldInstrument", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool ShouldInstrument
        {
            get { return _shouldInstrument; }
            set { _shouldInstrument = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"shouldInstrumentClass", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool ShouldInstrumentClass
        {
            get { return _shouldInstrumentClass; }
            set { _shouldInstrumentClass = value; }
        }

        /// <summary>
        /// Tag 4 is declared before tag 3 in source. Readers match fields by tag number, so this
        /// position has no effect on what the wire data means.
        /// </summary>
        [ProtoMember(4, Name = @"interceptorClassNames", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<string> InterceptorClassNames
        {
            get { return _interceptorClassNames; }
        }

        [ProtoMember(3, IsRequired = false, Name = @"transformationType", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(Conf.MethodTransformationType))]
        public Conf.MethodTransformationType TransformationType
        {
            get { return _transformationType; }
            set { _transformationType = value; }
        }

        /// <summary>
        /// IsPacked is not set, so each id is written as its own key-plus-varint entry. An empty
        /// list writes nothing, and decoded ids are appended to the existing list.
        /// </summary>
        [ProtoMember(5, Name = @"transformationContextIds", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public List<int> TransformationContextIds
        {
            get { return _transformationContextIds; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"RegisterAssemblyPathArgs")]
    [Serializable]
    internal class RegisterAssemblyPathArgs : IExtensible
    {
        /// <summary>
        /// Initialised from a call to yi.l, like the strings in MethodToInstrumentArgs. It stays as
        /// that result unless tag 1 arrives on the wire.
        /// </summary>
        private string _path = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((sbyte[]) null, 1289255317, 'É', 3);
        private IExtension extensionObject;
        public RegisterAssemblyPathArgs() {}
        
        [ProtoMember(1, IsRequired = false, Name = @"path", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"RegisterNodeArgs")]
    [Serializable]
    internal class RegisterNodeArgs : IExtensible
    {
        /// <summary>
        /// Three optional fields. A node registered with process id 0, node id 0 and no historical
        /// mark serializes to an empty message.
        /// </summary>
        private int _processId;
        private long _nodeId;
        private bool _markHistorical;
        private IExtension extensionObject;
        public RegisterNodeArgs() {}
        
        [ProtoMember(1, IsRequired = false, Name = @"processId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ProcessId
        {
            get { return _processId; }
            set { _processId = value; }
        }

        /// <summary>
        /// A long varint needs up to ten bytes. Any negative node id always takes the full ten.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"nodeId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long NodeId
        {
            get { return _nodeId; }
            set { _nodeId = value; }
        }

        /// <summary>
        /// A false value is never written. A reader that finds no tag 3 sees false, so "not marked"
        /// and "field absent" cannot be told apart.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"markHistorical", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool MarkHistorical
        {
            get { return _markHistorical; }
            set { _markHistorical = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"RegisterProfilerShutdownArgs")]
    [Serializable]
    internal class RegisterProfilerShutdownArgs : IExtensible
    {
        /// <summary>
        /// processId is the only field. A process id of 0 therefore produces an empty message on
        /// the wire.
        /// </summary>
        private int _processId;
        private IExtension extensionObject;
        public RegisterProfilerShutdownArgs() {}
        
        [ProtoMember(1, IsRequired = false, Name = @"processId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ProcessId
        {
            get { return _processId; }
            set { _processId = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"PrepareLogsForUploadArgs")]
    [Serializable]
    internal class PrepareLogsForUploadArgs : IExtensible
    {
        /// <summary>
        /// Both string fields start from yi.l results. Each one is replaced only if its tag is
        /// present in the received data.
        /// </summary>
        private string _nodeName = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((sbyte[]) null, 1289255317, '\f', 3);
        private string _appAgentIdentity = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((sbyte[]) null, 1289255313, '\x0005', 7);
        private IExtension extensionObject;
        public PrepareLogsForUploadArgs() {}
        
        [ProtoMember(1, IsRequired = false, Name = @"nodeName", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string NodeName
        {
            get { return _nodeName; }
            set { _nodeName = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"appAgentIdentity", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AppAgentIdentity
        {
            get { return _appAgentIdentity; }
            set { _appAgentIdentity = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"PrepareLogsForUploadResponse")]
    [Serializable]
    public class PrepareLogsForUploadResponse : IExtensible
    {
        /// <summary>
        /// Reads back as the yi.l result when the sender omits tag 1, for example because the
        /// sender's value was empty.
        /// </summary>
        private string _pathToZipFile = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((sbyte[]) null, 1289255318, 's', 0);
        private IExtension extensionObject;
        public PrepareLogsForUploadResponse() {}
        
        [ProtoMember(1, IsRequired = false, Name = @"pathToZipFile", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PathToZipFile
        {
            get { return _pathToZipFile; }
            set { _pathToZipFile = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"ControlInstanceCountingArgs")]
    [Serializable]
    internal class ControlInstanceCountingArgs : IExtensible
    {
        /// <summary>
        /// Example: with Enable false and ProcessId 1234, only field 2 is written. The bytes are
        /// the key 0x10 followed by the varint 0xD2 0x09, because 1234 splits into the 7-bit groups
        /// 82 and 9.
        /// </summary>
        private bool _enable;
        private int _processId;
        private int _clrMajorVersion;
        private int _clrMinorVersion;
        private IExtension extensionObject;
        public ControlInstanceCountingArgs() {}
        
        [ProtoMember(1, IsRequired = false, Name = @"enable", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Enable
        {
            get { return _enable; }
            set { _enable = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"processId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ProcessId
        {
            get { return _processId; }
            set { _processId = value; }
        }

        /// <summary>
        /// The CLR version travels as two separate ints, tag 3 for major and tag 4 for minor. Zero
        /// for either one is omitted and reads back as zero.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"clrMajorVersion", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ClrMajorVersion
        {
            get { return _clrMajorVersion; }
            set { _clrMajorVersion = value; }
        }

        [ProtoMember(4, IsRequired = false, Name = @"clrMinorVersion", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ClrMinorVersion
        {
            get { return _clrMinorVersion; }
            set { _clrMinorVersion = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"ControlInstanceCountingResponse")]
    [Serializable]
    public class ControlInstanceCountingResponse : IExtensible
    {
        /// <summary>
        /// Enabled is written only when true. Msg starts from a yi.l result and is replaced only
        /// when tag 2 arrives.
        /// </summary>
        private bool _enabled;
        private string _msg = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((sbyte[]) null, 1289255316, 'í', 2);
        private IExtension extensionObject;
        public ControlInstanceCountingResponse() {}
        
        [ProtoMember(1, IsRequired = false, Name = @"enabled", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"msg", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    /// <summary>
    /// Must be public because the public GetInstanceCountsResponse.Instances exposes
    /// List&lt;InstanceInfo&gt;. C# rejects a public member whose type is less accessible than the
    /// member itself.
    /// </summary>
    [ProtoContract(Name = @"InstanceInfo")]
    [Serializable]
    public class InstanceInfo : IExtensible
    {
        private string _className = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((sbyte[]) null, 1289255326, 'ô', 8);
        private ulong _shallowSize;
        private ulong _count;
        private IExtension extensionObject;
        public InstanceInfo() {}
        
        [ProtoMember(1, IsRequired = false, Name = @"className", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }

        /// <summary>
        /// Both counters are ulong varints of up to ten bytes, under tags 2 and 3. A zero count or
        /// size is omitted and reads back as zero.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"shallowSize", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong ShallowSize
        {
            get { return _shallowSize; }
            set { _shallowSize = value; }
        }

        [ProtoMember(3, IsRequired = false, Name = @"count", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong Count
        {
            get { return _count; }
            set { _count = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"GetInstanceCountsArgs")]
    [Serializable]
    internal class GetInstanceCountsArgs : IExtensible
    {
        private int _processId;
        /// <summary>
        /// default(Architecture) is X86 (0), which matches the declared DefaultValue. X86 is
        /// therefore never written, and a missing tag 2 reads back as X86.
        /// </summary>
        private Architecture _architecture;
        private IExtension extensionObject;
        public GetInstanceCountsArgs() {}
        
        [ProtoMember(1, IsRequired = false, Name = @"processId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ProcessId
        {
            get { return _processId; }
            set { _processId = value; }
        }

        /// <summary>
        /// The enum travels as its integer value under tag 2, so X64 is sent as 1.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"architecture", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Architecture.X86)]
        public Architecture Architecture
        {
            get { return _architecture; }
            set { _architecture = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"GetInstanceCountsResponse")]
    [Serializable]
    public class GetInstanceCountsResponse : IExtensible
    {
        /// <summary>
        /// Readonly and created up front, like the other lists, so Instances is never null. An
        /// empty list serializes to zero bytes.
        /// </summary>
        private readonly List<InstanceInfo> _instances = new List<InstanceInfo>();
        private IExtension extensionObject;
        public GetInstanceCountsResponse() {}
        
        [ProtoMember(1, Name = @"instances", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<InstanceInfo> Instances
        {
            get { return _instances; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    [ProtoContract(Name = @"GetConfigLastUpdatedArgs")]
    [Serializable]
    internal class GetConfigLastUpdatedArgs : IExtensible
    {
        /// <summary>
        /// Declares no fields. Its serialized form is empty unless the extension store holds
        /// unknown fields carried over from an earlier read.
        /// </summary>
        private IExtension extensionObject;
        public GetConfigLastUpdatedArgs() {}
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
        
    /// <summary>
    /// The explicit values fix the numbers sent on the wire. Reordering or renumbering the members
    /// would change what peers decode for GetInstanceCountsArgs.Architecture.
    /// </summary>
    internal enum Architecture {
    	
        X86 = 0,
            
        X64 = 1
    }
}
