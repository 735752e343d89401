/*
 * Configures an SQL data gatherer as a protobuf-net message with three optional parts: a parent
 * gatherer configuration, a string match rule and an exclude type. The exclude type uses the same
 * null-means-unset pattern as the other messages. Its Specified flag feeds
 * ShouldSerializeexcludeType, so protobuf-net writes it only when set.
 */
using AlviRel.Agent.Interceptors;
using ProtoBuf;
using System;
using System.ComponentModel;
namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="SQLDataGathererConfig")]
    internal class SQLDataGathererConfig : IExtensible
    {
        /// <summary>
        /// Parent and match are nested messages held by reference; null means the field is absent
        /// on the wire.
        /// </summary>
        private global::com.ralbevel.ee.dto.pb.ADataGathererConfig _parent;
        private global::com.ralbevel.ee.dto.pb.StringMatch _match;
        private string _excludeType;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue(null), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="parent", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public global::com.ralbevel.ee.dto.pb.ADataGathererConfig parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [global::System.ComponentModel.DefaultValue(null), global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="match", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public global::com.ralbevel.ee.dto.pb.StringMatch match
        {
            get { return _match; }
            set { _match = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="excludeType", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string excludeType
        {
            // A null field makes the getter return the ic.r result, so callers that need to know
            // whether excludeType was really set must check excludeTypeSpecified.
            get { return _excludeType ?? global::AlviRel.Agent.Interceptors.ic.r(1004335568, 5, null); }
            set { _excludeType = value; }
        }
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool excludeTypeSpecified
        {
            get { return _excludeType != null; }
            set { _excludeType = value ? excludeType : (string) null; }
        }
        private bool ShouldSerializeexcludeType() { return excludeTypeSpecified; }
        /// <summary>
        /// Reset clears through the Specified setter, which writes null to the field rather than
        /// any default.
        /// </summary>
        private void ResetexcludeType() { excludeTypeSpecified = false; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
