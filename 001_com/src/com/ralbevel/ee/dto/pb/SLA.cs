/*
 * Pairs two optional threshold messages, one for average response time and one for errors per
 * minute, into a single protobuf-net message, with unknown fields kept in an extension object.
 */
namespace com.ralbevel.ee.dto.pb
{
    using global::ProtoBuf;
    using System;
    using System.ComponentModel;

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="SLA")]
    internal class SLA : IExtensible
    {
        /// <summary>
        /// Both thresholds are plain references with null meaning absent, so nothing is written for
        /// them; a message decoded without that field leaves it null.
        /// </summary>
        private global::com.ralbevel.ee.dto.pb.Threshold _averageResponseTimeThreshold;
        private global::com.ralbevel.ee.dto.pb.Threshold _errorsPerMinuteThreshold;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="averageResponseTimeThreshold", DataFormat=global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
        public global::com.ralbevel.ee.dto.pb.Threshold averageResponseTimeThreshold
        {
            get { return _averageResponseTimeThreshold; }
            set { _averageResponseTimeThreshold = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="errorsPerMinuteThreshold", DataFormat=global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
        public global::com.ralbevel.ee.dto.pb.Threshold errorsPerMinuteThreshold
        {
            get { return _errorsPerMinuteThreshold; }
            set { _errorsPerMinuteThreshold = value; }
        }

        /// <summary>
        /// Passes the field by reference, so the extension store is created on first need when
        /// createIfMissing is true and then reused.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
