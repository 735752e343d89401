/*
 * Describes how an exit point resolves to a node: optional type and subtype strings plus a
 * repeated list of name/value properties, read and written by protobuf-net. Each string keeps null
 * in its backing field to mean unset and reports an empty string in that case. Each string is
 * written only when set, so an explicit empty string and an absent one stay distinct on the wire.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using com.ralbevel.ee.dto.pb;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"NodeResolutionInfo")]
    internal class NodeResolutionInfo : IExtensible
    {
        private string _exitPointType;
        private string _exitPointSubtype;
        private readonly List<global::alvirel.pb.Common.NameValuePair> _properties = new List<global::alvirel.pb.Common.NameValuePair>();
        private IExtension extensionObject;

        /// <summary>
        /// Tags start at 2, and subtype takes tag 4 after properties at 3. The tag numbers, not the
        /// declaration order, fix the wire layout, so changing them breaks reading of existing
        /// data.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"exitPointType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ExitPointType
        {
            get { return _exitPointType ?? ""; }
            set { _exitPointType = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool ExitPointTypeSpecified
        {
            get { return _exitPointType != null; }
            set
            {
                // Example: with the type unset, setting this to true stores the empty string, so
                // it will be written. Setting it to false on a set value clears it. Other calls
                // change nothing.
                if (value == (_exitPointType == null))
                    _exitPointType = value ? this.ExitPointType : (string)null;
            }
        }
        private bool ShouldSerializeExitPointType() { return ExitPointTypeSpecified; }
        private void ResetExitPointType() { ExitPointTypeSpecified = false; }

        /// <summary>
        /// Get-only over a readonly list, so it is never null and deserialized entries are appended
        /// to it.
        /// </summary>
        [ProtoMember(3, Name = @"properties", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::alvirel.pb.Common.NameValuePair> Properties
        {
            get { return _properties; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"exitPointSubtype", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ExitPointSubtype
        {
            get { return _exitPointSubtype ?? ""; }
            set { _exitPointSubtype = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool ExitPointSubtypeSpecified
        {
            get { return _exitPointSubtype != null; }
            set
            {
                // Same rule as for the type: a change of state stores either the empty string or
                // null, and a request that changes nothing is ignored.
                if (value == (_exitPointSubtype == null))
                    _exitPointSubtype = value ? this.ExitPointSubtype : (string)null;
            }
        }
        private bool ShouldSerializeExitPointSubtype() { return ExitPointSubtypeSpecified; }
        private void ResetExitPointSubtype() { ExitPointSubtypeSpecified = false; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
