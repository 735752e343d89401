/*
 * Defines the protobuf-net message contracts for deployer data. EnvironmentIdentities and
 * Configurations are top-level wrappers that each carry one repeated field. EnvironmentIdentity
 * pairs a name with the Java processes that identify it, while Configuration and DotNetAgent carry
 * a timestamp plus nested agent data, and Timestamp wraps a single long. Every class implements
 * IExtensible and keeps an extension object, so fields a reader does not recognize are held and
 * can be written back when the object is re-serialized. Repeated fields are getter-only lists
 * created with the object, so deserialization and callers add to them rather than replace them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.alvirel.deployer.api
{ 
 
    [Serializable]
    [ProtoContract(Name = "EnvironmentIdentities")]
    internal class EnvironmentIdentities : IExtensible
    {
        /// <summary>
        /// Stays null until Extensible.GetExtensionObject is asked to create it, which happens when
        /// protobuf-net needs to keep a field this contract does not declare.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// Created with the object and never reassigned, so identities is never null; an empty list
        /// writes no field 1 entries at all.
        /// </summary>
        private readonly List<EnvironmentIdentity> _identities =
            new List<EnvironmentIdentity>();

        /// <summary>
        /// Field number 1, not the property name, is what goes on the wire, so renaming the
        /// property is harmless but changing the number breaks reading existing data.
        /// </summary>
        [ProtoMemberAttribute(1, Name = "identities", DataFormat = DataFormat.Default)]
        public List<EnvironmentIdentity> identities
        {
            get { return _identities; }
        }

        /// <summary>
        /// Explicit interface implementation, so the extension store is reached only through
        /// IExtensible; with createIfMissing false it may return null, with true it creates and
        /// stores the object in extensionObject.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable]
    [ProtoContract(Name = "Configurations")]
    internal class Configurations : IExtensible
    {
        private IExtension extensionObject;

        /// <summary>
        /// Same ownership rule as in EnvironmentIdentities: the list lives as long as the object
        /// and callers mutate it in place.
        /// </summary>
        private readonly List<Configuration> _configurations =
            new List<Configuration>();

        [ProtoMemberAttribute(1, Name = "configurations", DataFormat = DataFormat.Default)]
        public List<Configuration> configurations
        {
            get { return _configurations; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable]
    [ProtoContract(Name = "EnvironmentIdentity")]
    internal class EnvironmentIdentity : IExtensible
    {
        private string _name;

        private IExtension extensionObject;

        private readonly List<JavaProcessIdentity> _java_identity =
            new List<JavaProcessIdentity>();

        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it holds its default value
        /// instead of skipping it.
        /// </summary>
        [ProtoMemberAttribute(1, IsRequired = true, Name = "name", DataFormat = DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Each JavaProcessIdentity is written as its own field 2 entry, and reading appends them
        /// in wire order to the existing list.
        /// </summary>
        [ProtoMemberAttribute(2, Name = "java_identity", DataFormat = DataFormat.Default)]
        public List<JavaProcessIdentity> java_identity
        {
            get { return _java_identity; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable]
    [ProtoContract(Name = "JavaProcessIdentity")]
    internal class JavaProcessIdentity : IExtensible
    {
        private string _process_name;

        private IExtension extensionObject;

        /// <summary>
        /// Argument order is kept as written, since repeated entries are read back in sequence.
        /// </summary>
        private readonly List<string> _process_args =
            new List<string>();

        [ProtoMemberAttribute(1, IsRequired = true, Name = "process_name", DataFormat = DataFormat.Default)]
        public string process_name
        {
            get { return _process_name; }
            set { _process_name = value; }
        }

        [ProtoMemberAttribute(2, Name = "process_args", DataFormat = DataFormat.Default)]
        public List<string> process_args
        {
            get { return _process_args; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable]
    [ProtoContract(Name = "Configuration")]
    internal class Configuration : IExtensible
    {
        private long _timestamp;
        private DotNetAgent _dot_net_agent;

        private IExtension extensionObject;

        private readonly List<JavaAgent> _java_agent =
            new List<JavaAgent>();

        /// <summary>
        /// TwosComplement encodes the long as a plain varint, so a negative timestamp always takes
        /// ten bytes; the unit and epoch are not fixed by this code.
        /// </summary>
        [ProtoMemberAttribute(1, IsRequired = true, Name = "timestamp", DataFormat = DataFormat.TwosComplement)]
        public long timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        /// <summary>
        /// Optional nested message: while null it is not written, and data without field 2 reads
        /// back with null here, so readers must check for null.
        /// </summary>
        [ProtoMemberAttribute(2, IsRequired = false, Name = "dot_net_agent", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public DotNetAgent dot_net_agent
        {
            get { return _dot_net_agent; }
            set { _dot_net_agent = value; }
        }

        [ProtoMemberAttribute(3, Name = "java_agent", DataFormat = DataFormat.Default)]
        public List<JavaAgent> java_agent
        {
            get { return _java_agent; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Single-value wrapper for a required long, encoded the same way as Configuration.timestamp.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = "Timestamp")]
    internal class Timestamp : IExtensible
    {
        private long _value;

        private IExtension extensionObject;

        [ProtoMemberAttribute(1, IsRequired = true, Name = "value", DataFormat = DataFormat.TwosComplement)]
        public long value
        {
            get { return _value; }
            set { _value = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    [Serializable]
    [ProtoContract(Name = "DotNetAgent")]
    internal class DotNetAgent : IExtensible
    {
        private long _timestamp;
        private AgentDownload _agent_download;
        private DotNetAgentConf _conf;

        private IExtension extensionObject;

        /// <summary>
        /// Carries its own timestamp, separate from the one on the enclosing Configuration.
        /// </summary>
        [ProtoMemberAttribute(1, IsRequired = true, Name = "timestamp", DataFormat = DataFormat.TwosComplement)]
        public long timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        /// <summary>
        /// Both nested messages below are optional in the same way as Configuration.dot_net_agent:
        /// null means not sent.
        /// </summary>
        [ProtoMemberAttribute(2, IsRequired = false, Name = "agent_download", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public AgentDownload agent_download
        {
            get { return _agent_download; }
            set { _agent_download = value; }
        }

        [ProtoMemberAttribute(3, IsRequired = false, Name = "conf", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public DotNetAgentConf conf
        {
            get { return _conf; }
            set { _conf = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
