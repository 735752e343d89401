/*
 * Describes a protobuf-net message holding one root call element, a repeated list of name-value
 * pairs, and optional flags, text and a count. Each optional scalar sits in a nullable field where
 * null means unset. Its public property reads a default in place of null, while the Specified
 * property and the ShouldSerialize/Reset methods report or clear that unset state, which decides
 * whether the field is written. Fields not declared here are kept in the extension object so they
 * survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [global::ProtoBuf.ProtoContract(Name=@"CallGraph")]
    [global::System.Serializable]
    internal class CallGraph : global::ProtoBuf.IExtensible
    {
        
        private global::com.ralbevel.ee.dto.pb.CallElement _root;
        /// <summary>
        /// Readonly and created up front, so it is never null. Callers and the deserializer add
        /// into this same instance, and each repeated tag 8 entry appends in the order read.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _nameValuePair = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
        
        /// <summary>
        /// Null in these nullable fields means unset and not written; any non-null value, even
        /// false, empty or zero, counts as set and is serialized.
        /// </summary>
        private bool? _customSerialized;
        private bool? _dataTruncated;
        private string _dataTruncationMessage;
        private string _excludedPackages;
        private int? _totalElementCount;
        private bool? _cpuTimeEnabled;
        private global::ProtoBuf.IExtension extensionObject;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"root", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public global::com.ralbevel.ee.dto.pb.CallElement root
        {
            get { return _root; }
            set { _root = value; }
        }

        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"customSerialized", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool customSerialized
        {
            // An unset field reads as false, so only customSerializedSpecified tells unset apart
            // from an explicit false.
            get { return _customSerialized ?? false; }
            set { _customSerialized = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool customSerializedSpecified
        {
            get { return _customSerialized != null; }
            set
            {
                // Acts only when the state would change: true on an unset field stores the current
                // default (false), and false on a set field resets it to null; other calls do
                // nothing. For example, with _customSerialized null, setting this true makes the
                // field false and written.
                if (value == (_customSerialized == null)) _customSerialized = value ? customSerialized : (bool?)null;
            }
        }
        private bool ShouldSerializecustomSerialized() { return customSerializedSpecified; }
        private void ResetcustomSerialized() { customSerializedSpecified = false; }

        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"dataTruncated", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool dataTruncated
        {
            get { return _dataTruncated ?? false; }
            set { _dataTruncated = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool dataTruncatedSpecified
        {
            get { return _dataTruncated != null; }
            set
            {
                if (value == (_dataTruncated == null)) _dataTruncated = value ? dataTruncated : (bool?)null;
            }
        }
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"dataTruncationMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string dataTruncationMessage
        {
            // Unset reads as the empty string, so only dataTruncationMessageSpecified separates it
            // from an explicit empty message.
            get { return _dataTruncationMessage ?? ""; }
            set { _dataTruncationMessage = value; }
        }
        private bool ShouldSerializedataTruncationMessage() { return dataTruncationMessageSpecified; }
        private void ResetdataTruncationMessage() { dataTruncationMessageSpecified = false; }
        [global::System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool dataTruncationMessageSpecified
        {
            get { return _dataTruncationMessage != null; }
            set { if (value == (_dataTruncationMessage == null)) _dataTruncationMessage = value ? dataTruncationMessage : (string)null; }
        }

        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"excludedPackages", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string excludedPackages
        {
            get { return _excludedPackages ?? ""; }
            set { _excludedPackages = value; }
        }
        private bool ShouldSerializeexcludedPackages() { return excludedPackagesSpecified; }
        private void ResetexcludedPackages() { excludedPackagesSpecified = false; }
        [global::System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool excludedPackagesSpecified
        {
            get { return _excludedPackages != null; }
            set { if (value == (_excludedPackages == null)) _excludedPackages = value ? excludedPackages : (string)null; }
        }

        /// <summary>
        /// TwosComplement is plain varint encoding, so a negative count takes ten bytes on the
        /// wire.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"totalElementCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int totalElementCount
        {
            get { return _totalElementCount ?? default(int); }
            set { _totalElementCount = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool totalElementCountSpecified
        {
            get { return _totalElementCount != null; }
            set { if (value == (_totalElementCount == null)) _totalElementCount = value ? totalElementCount : (int?)null; }
        }
        private bool ShouldSerializetotalElementCount() { return totalElementCountSpecified; }
        private void ResettotalElementCount() { totalElementCountSpecified = false; }

        /// <summary>
        /// There is no Specified pair here, so an empty list writes nothing and reads back as
        /// empty.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(8, Name=@"nameValuePair", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> nameValuePair
        {
            get { return _nameValuePair; }
        }
  
        [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"cpuTimeEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool cpuTimeEnabled
        {
            get { return _cpuTimeEnabled ?? false; }
            set { _cpuTimeEnabled = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool cpuTimeEnabledSpecified
        {
            // Unlike the other Specified properties this one is read-only; the set state changes
            // only by assigning cpuTimeEnabled or through ResetcpuTimeEnabled, which nulls the
            // field.
            get { return _cpuTimeEnabled != null; }
        }
        private bool ShouldSerializecpuTimeEnabled() { return _cpuTimeEnabled != null; }
        private void ResetcpuTimeEnabled() { _cpuTimeEnabled = null; }
        /// <summary>
        /// Passing the field by ref lets the protobuf-net helper create and store the extension
        /// object on first use when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
