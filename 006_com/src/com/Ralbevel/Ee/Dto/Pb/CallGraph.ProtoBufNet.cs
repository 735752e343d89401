/*
 * Defines the protobuf-net contract for a call graph message: a root CallElement at tag 2, then
 * optional flags, a truncation reason, excluded-package text, a ZigZag total element count,
 * repeated name-value pairs and a CPU-time flag at tags 3 to 9. Each optional scalar lives in a
 * nullable backing field, so whether it is present is tracked apart from its value. Getters fall
 * back to false, 0 or an empty string, and setters mark the field present. The matching Specified,
 * ShouldSerialize and Reset members let callers and serializers test or clear that presence. Wire
 * fields the contract does not map are kept in an extension object.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, ProtoContract(Name=@"CallGraph")]
    internal partial class CallGraph : IExtensible {
        /// <summary>
        /// Null means there is no root, and because Root carries DefaultValue(null) the serializer
        /// writes nothing for it.
        /// </summary>
        private CallElement _root;
        /// <summary>
        /// Null in these backing fields means the field is absent and is not written; any non-null
        /// value, even false or 0, is written.
        /// </summary>
        private bool? _customSerialized;
        private bool? _dataTruncated;
        private string _dataTruncationMessage;
        private string _excludedPackages;
        private int? _totalElementCount;
        private bool? _cpuTimeEnabled;
        [ProtoMember(2, IsRequired = false, Name=@"root", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public CallElement Root
        {
            get
            {
                return _root;
            }
            set
            {
                _root = value;
            }
        }
        [ProtoMember(3, IsRequired = false, Name=@"customSerialized", DataFormat = DataFormat.Default)]
        public bool CustomSerialized
        {
            get
            {
                if (_customSerialized != null)
                {
                    return _customSerialized.GetValueOrDefault();
                }

                return false;
            }
            set
            {
                // Assigning false still marks the field present, so an explicit false goes on the
                // wire, unlike a field that was never set.
                _customSerialized = value;
            }
        }

        /// <summary>
        /// Hidden from property designers and from XmlSerializer, so presence is not exposed as
        /// data of its own.
        /// </summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool CustomSerializedSpecified
        {
            get
            {
                return null != this._customSerialized;
            }
            set
            {
                // Acts only when the requested presence differs from the current one. With the
                // field null, setting true stores the getter's fallback of false. With the field
                // set, setting false nulls it. Every other call leaves it unchanged.
                if (value == (null == this._customSerialized))
                    this._customSerialized = value ? CustomSerialized : (bool?)null;
            }
        }
        /// <summary>
        /// protobuf-net and System.ComponentModel find this method and ResetCustomSerialized by
        /// name; returning false skips tag 3 on write.
        /// </summary>
        private bool ShouldSerializeCustomSerialized() { return CustomSerializedSpecified; }
        private void ResetCustomSerialized() { CustomSerializedSpecified = false; }

        [ProtoMember(4, IsRequired = false, Name=@"dataTruncated", DataFormat = DataFormat.Default)]
        public bool DataTruncated
        {
            get
            {
                if (_dataTruncated != null)
                {
                    return _dataTruncated.GetValueOrDefault();
                }

                return false;
            }
            set
            {
                _dataTruncated = value;
            }
        }

        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool DataTruncatedSpecified
        {
            get
            {
                return null != this._dataTruncated;
            }
            set
            {
                if (value == (null == this._dataTruncated))
                    this._dataTruncated = value ? DataTruncated : (bool?)null;
            }
        }
        private bool ShouldSerializeDataTruncated() { return DataTruncatedSpecified; }
        private void ResetDataTruncated() { DataTruncatedSpecified = false; }

        /// <summary>
        /// If the data had to be truncated the reason is set in
        ///  this field.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name=@"dataTruncationMessage", DataFormat = DataFormat.Default)]
        public string DataTruncationMessage
        {
            get
            {
                // A null field reads as an empty string, so callers can tell absent from empty
                // only through DataTruncationMessageSpecified; assigning null clears presence.
                return _dataTruncationMessage ?? "";
            }
            set
            {
                _dataTruncationMessage = value;
            }
        }

        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool DataTruncationMessageSpecified
        {
            get
            {
                return null != this._dataTruncationMessage;
            }
            set
            {
                if (value == (null == this._dataTruncationMessage))
                    this._dataTruncationMessage = value ? DataTruncationMessage : null;
            }
        }
        private bool ShouldSerializeDataTruncationMessage() { return DataTruncationMessageSpecified; }
        private void ResetDataTruncationMessage() { this.DataTruncationMessageSpecified = false; }

        [ProtoMember(6, IsRequired = false, Name=@"excludedPackages", DataFormat = DataFormat.Default)]
        public string ExcludedPackages
        {
            get
            {
                return _excludedPackages ?? "";
            }
            set
            {
                _excludedPackages = value;
            }
        }

        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool ExcludedPackagesSpecified
        {
            get
            {
                return null != this._excludedPackages;
            }
            set
            {
                // The same presence toggle as above; turning it on from null stores an empty
                // string.
                if (value == (null == this._excludedPackages))
                    this._excludedPackages = value ? ExcludedPackages : null;
            }
        }
        private bool ShouldSerializeExcludedPackages() { return ExcludedPackagesSpecified; }
        private void ResetExcludedPackages() { ExcludedPackagesSpecified = false; }

        /// <summary>
        /// ZigZag keeps small negative counts short on the wire: 0 encodes as 0, -1 as 1, 1 as 2
        /// and -2 as 3.
        /// </summary>
        [ProtoMember(7, IsRequired = false, Name=@"totalElementCount", DataFormat = DataFormat.ZigZag)]
        public int TotalElementCount
        {
            get
            {
                if (_totalElementCount != null)
                {
                    return _totalElementCount.GetValueOrDefault();
                }

                // An absent count reads as 0, the same as an explicit 0; use
                // TotalElementCountSpecified to tell the two apart.
                return 0;
            }
            set
            {
                _totalElementCount = value;
            }
        }

        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool TotalElementCountSpecified
        {
            get
            {
                return null != this._totalElementCount;
            }
            set
            {
                if (value == (null == this._totalElementCount))
                    this._totalElementCount = value ? TotalElementCount : (int?)null;
            }
        }
        private bool ShouldSerializeTotalElementCount() { return TotalElementCountSpecified; }
        private void ResetTotalElementCount() { TotalElementCountSpecified = false; }

        /// <summary>
        /// The list is readonly and has no setter, so deserialization adds items to this instance
        /// rather than replacing it; an empty list writes no tag 8 entries.
        /// </summary>
        private readonly List<global::alvirel.pb.Common.NameValuePair> _nameValuePair = new List<global::alvirel.pb.Common.NameValuePair>();
        [ProtoMember(8, Name=@"nameValuePair", DataFormat = DataFormat.Default)]
        public List<global::alvirel.pb.Common.NameValuePair> NameValuePairs
        {
            get
            {
                return _nameValuePair;
            }
        }

        /// <summary>
        /// cpu time enabled
        /// </summary>
        [ProtoMember(9, IsRequired = false, Name=@"cpuTimeEnabled", DataFormat = DataFormat.Default)]
        public bool CpuTimeEnabled
        {
            get
            {
                if (_cpuTimeEnabled != null)
                {
                    return _cpuTimeEnabled.GetValueOrDefault();
                }

                return false;
            }
            set
            {
                _cpuTimeEnabled = value;
            }
        }

        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool CpuTimeEnabledSpecified
        {
            get
            {
                return null != this._cpuTimeEnabled;
            }
            set
            {
                if (value == (null == this._cpuTimeEnabled))
                    this._cpuTimeEnabled = value ? CpuTimeEnabled : (bool?)null;
            }
        }
        private bool ShouldSerializeCpuTimeEnabled() { return CpuTimeEnabledSpecified; }
        private void ResetCpuTimeEnabled() { CpuTimeEnabledSpecified = false; }

        /// <summary>
        /// Holds wire fields this contract does not map, so they survive a read followed by a
        /// re-write.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Creates the store on first use only when createIfMissing is true; otherwise an unused
        /// store stays null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
