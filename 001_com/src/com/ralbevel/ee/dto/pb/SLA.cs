namespace com.ralbevel.ee.dto.pb
{
    using global::AlviRel.ProtoBufNet;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Service levels for average response time and errors per minute. Each one is a Threshold
    /// submessage, and tag 1 is unused.
    /// </summary>
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name="SLA")]
    internal class SLA : IExtensible
    {
        private global::com.ralbevel.ee.dto.pb.Threshold _averageResponseTimeThreshold;
        private global::com.ralbevel.ee.dto.pb.Threshold _errorsPerMinuteThreshold;
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;

        [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired=false, Name="averageResponseTimeThreshold", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
        public global::com.ralbevel.ee.dto.pb.Threshold averageResponseTimeThreshold
        {
            // Null means the threshold was not sent. DefaultValue(null) keeps a null value out of
            // the output, and unlike the string fields there is no fallback.
            get { return _averageResponseTimeThreshold; }
            set { _averageResponseTimeThreshold = value; }
        }

        [global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired=false, Name="errorsPerMinuteThreshold", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
        public global::com.ralbevel.ee.dto.pb.Threshold errorsPerMinuteThreshold
        {
            get { return _errorsPerMinuteThreshold; }
            set { _errorsPerMinuteThreshold = value; }
        }

        /// <summary>
        /// Keeps unrecognised fields so they survive re-serialisation.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
