/*
 * Carries, as a protobuf-net message, error-reporting switches tied to a parent
 * ErrorConfiguration: disabling system trace, the event log, NLog and log4net logging. Each switch
 * is a nullable bool where null means the sender left it out. The property reads false in that
 * case, so absent and explicitly false look the same unless the Specified flag is checked. The
 * ShouldSerialize and Reset methods follow the naming convention that protobuf-net and
 * component-model tooling look up by reflection to decide whether to write a member and how to
 * clear it.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"DotNetErrorConfiguration")]
    internal  class DotNetErrorConfiguration : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This is a nested message under tag 1; when left null, it is simply omitted from the
        /// encoding.
        /// </summary>
        private ErrorConfiguration _parent;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(ErrorConfiguration))]
        public ErrorConfiguration Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        /// <summary>
        /// Example: a fresh object has null here, so both DisableSystemTrace and
        /// DisableSystemTraceSpecified read false. After DisableSystemTrace = false, the getter
        /// still reads false, but Specified turns true and the value is written.
        /// </summary>
        private bool? _disableSystemTrace;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"disableSystemTrace", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool DisableSystemTrace
        {
            get { return _disableSystemTrace ?? false; }
            set { _disableSystemTrace = value; }
        }
        /// <summary>
        /// XmlIgnore keeps the flag out of XML output, and Browsable(false) hides it from property
        /// grids. XmlSerializer still honours the Specified suffix by convention when deciding
        /// whether to emit the value.
        /// </summary>
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool DisableSystemTraceSpecified
        {
            get { return _disableSystemTrace != null; }
            set { if (value == (_disableSystemTrace== null)) _disableSystemTrace = value ? (bool?)DisableSystemTrace : null; }
        }
        private bool ShouldSerializeDisableSystemTrace() { return DisableSystemTraceSpecified; }
        /// <summary>
        /// Reset runs through the Specified setter, so it nulls the field only when a value is
        /// present.
        /// </summary>
        private void ResetDisableSystemTrace() { DisableSystemTraceSpecified = false; }

        private bool? _disableEventLog;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"disableEventLog", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool DisableEventLog
        {
            get { return _disableEventLog ?? false; }
            set { _disableEventLog = value; }
        }
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool DisableEventLogSpecified
        {
            get { return _disableEventLog != null; }
            set { if (value == (_disableEventLog== null)) _disableEventLog = value ? (bool?)DisableEventLog : null; }
        }
        private bool ShouldSerializeDisableEventLog() { return DisableEventLogSpecified; }
        private void ResetDisableEventLog() { DisableEventLogSpecified = false; }

        private bool? _disableNLog;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"disableNLog", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool DisableNLog
        {
            get { return _disableNLog ?? false; }
            set { _disableNLog = value; }
        }
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool DisableNLogSpecified
        {
            get { return _disableNLog != null; }
            set { if (value == (_disableNLog== null)) _disableNLog = value ? (bool?)DisableNLog : null; }
        }
        private bool ShouldSerializeDisableNLog() { return DisableNLogSpecified; }
        private void ResetDisableNLog() { DisableNLogSpecified = false; }

        private bool? _disableLog4NetLogging;
        /// <summary>
        /// Tags 2 to 5 fix the wire identity of the four switches; reusing or swapping them would
        /// misread existing encoded data.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"disableLog4NetLogging", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool DisableLog4NetLogging
        {
            get { return _disableLog4NetLogging ?? false; }
            set { _disableLog4NetLogging = value; }
        }
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool DisableLog4NetLoggingSpecified
        {
            get { return _disableLog4NetLogging != null; }
            set { if (value == (_disableLog4NetLogging== null)) _disableLog4NetLogging = value ? (bool?)DisableLog4NetLogging : null; }
        }
        private bool ShouldSerializeDisableLog4NetLogging() { return DisableLog4NetLoggingSpecified; }
        private void ResetDisableLog4NetLogging() { DisableLog4NetLoggingSpecified = false; }

        /// <summary>
        /// This is an explicit interface implementation. protobuf-net calls it to store or fetch
        /// unrecognized fields, and the store is created lazily.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
