/*
 * Carries one application's configuration and run state as a protobuf-net contract with fields 1
 * to 9. Optional values live in nullable backing fields whose getters hide absence behind "",
 * false or 0. Each ...Specified property reports and toggles whether a value is present, and the
 * ShouldSerialize.../Reset... pairs let the serializer skip members that were never assigned.
 * Nested messages such as parent and visualization are plain references that stay null when
 * absent. environmentProperties is a repeated field backed by a list created with the object, and
 * unknown fields survive in the extension store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using alvirel.pb.Common;

namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Application")]
    internal class Application : ProtoBuf.IExtensible
    {
        private AScopedConfigObject _parent;
        private string _description;
        /// <summary>
        /// Nullable bools let false be sent explicitly, while through the plain getter an unset
        /// flag and a false flag both read as false.
        /// </summary>
        private bool? _template;
        private bool? _running;
        private long? _runningSince;
        private long? _deployWorkflowId;
        private long? _undeployWorkflowId;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Starts null, and protobuf-net writes field 8 only after a visualization has been
        /// assigned.
        /// </summary>
        private ApplicationVisualization _visualization = null;
        /// <summary>
        /// Readonly and allocated up front, so environmentProperties never returns null and
        /// deserialization appends into this list; entries already in it remain alongside the new
        /// ones.
        /// </summary>
        private readonly List<global::alvirel.pb.Common.NameValuePair> _environmentProperties = new List<global::alvirel.pb.Common.NameValuePair>();

        public Application() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AScopedConfigObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string description
        {
            get { return _description ?? ""; }
            set { _description = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool descriptionSpecified
        {
            get { return _description != null; }
            set { if (value == (_description == null)) _description = value ? this.description : null; }
        }
        private bool ShouldSerializedescription() { return descriptionSpecified; }
        private void ResetDescription() { descriptionSpecified = false; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"template", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool template
        {
            get { return _template ?? default(bool); }
            set { _template = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool templateSpecified
        {
            get { return _template != null; }
            // Example: setting this to true on an unset flag stores false, so template then
            // serializes as false. Setting it to false on a set flag clears it to null. A request
            // that matches the current state changes nothing.
            set { if (value == (_template == null)) _template = value ? this.template : (bool?)null; }
        }
        private bool ShouldSerializetemplate() { return templateSpecified; }
        /// <summary>
        /// Goes through templateSpecified, so it clears the field only when it currently holds a
        /// value.
        /// </summary>
        private void ResetTemplate() { templateSpecified = false; }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"running", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool running
        {
            get { return _running ?? default(bool); }
            set { _running = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool runningSpecified
        {
            get { return _running != null; }
            set { if (value == (_running == null)) _running = value ? this.running : (bool?)null; }
        }
        private bool ShouldSerializerunning() { return runningSpecified; }
        private void ResetRunning() { runningSpecified = false; }

        /// <summary>
        /// TwosComplement encodes the value as a plain varint, so small positive timestamps are
        /// compact and negative values take ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"runningSince", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long runningSince
        {
            get { return _runningSince ?? default(long); }
            set { _runningSince = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool runningSinceSpecified
        {
            get { return _runningSince != null; }
            set { if (value == (_runningSince == null)) _runningSince = value ? this.runningSince : (long?)null; }
        }
        private bool ShouldSerializerunningSince() { return runningSinceSpecified; }
        private void ResetrunningSince() { runningSinceSpecified = false; }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"deployWorkflowId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long deployWorkflowId
        {
            get { return _deployWorkflowId ?? default(long); }
            // Assigning any value, 0 included, marks the id as present; only the Specified setter
            // can make it absent again.
            set { _deployWorkflowId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool deployWorkflowIdSpecified
        {
            get { return _deployWorkflowId != null; }
            // Setting this to true while the id is absent stores 0, which then counts as a deploy
            // workflow id of 0 for ShouldSerializedeployWorkflowId.
            set { if (value == (_deployWorkflowId == null)) _deployWorkflowId = value ? this.deployWorkflowId : (long?)null; }
        }
        private bool ShouldSerializedeployWorkflowId() { return deployWorkflowIdSpecified; }
        private void ResetDeployWorkflowId() { deployWorkflowIdSpecified = false; }

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"undeployWorkflowId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long undeployWorkflowId
        {
            get { return _undeployWorkflowId ?? default(long); }
            set { _undeployWorkflowId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool undeployWorkflowIdSpecified
        {
            get { return _undeployWorkflowId != null; }
            // Setting this to true on an absent id stores 0 and makes it present; setting it to
            // false clears it to null, after which undeployWorkflowId reads 0 again.
            set { if (value == (_undeployWorkflowId == null)) _undeployWorkflowId = value ? this.undeployWorkflowId : (long?)null; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"visualization", DataFormat = global::ProtoBuf.DataFormat.Default)]
         [global::System.ComponentModel.DefaultValue(null)]
        public ApplicationVisualization visualization
        {
            get { return _visualization; }
            set { _visualization = value; }
        }
        

        /// <summary>
        /// Repeated field: each NameValuePair is written as its own entry for field 9, in list
        /// order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, Name=@"environmentProperties", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<NameValuePair> environmentProperties
        {
            get { return _environmentProperties; }
        }

        /// <summary>
        /// Returns the store for unrecognised fields, creating it only when createIfMissing is
        /// true, so reading an untouched message allocates nothing.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
