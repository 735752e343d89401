/*
 * Defines the protobuf-net contract that pairs one CallElement (tag 2) with a ZigZag-encoded child
 * count (tag 3). The count uses a nullable backing field, so absence is tracked apart from zero.
 * The usual Specified, ShouldSerialize and Reset members decide whether the count is written.
 * Unknown wire fields are kept in an extension store.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, ProtoContract(Name=@"DotnetCallElementWrapper")]
    internal partial class DotnetCallElementWrapper : IExtensible {
        private CallElement _callElement;
        /// <summary>
        /// Null means the count was never set; the getter then returns 0 and tag 3 is not written.
        /// </summary>
        private int? _numOfChildren;
        [ProtoMember(2, IsRequired = false, Name=@"callElement", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public CallElement CallElement
        {
            get
            {
                return _callElement;
            }
            set
            {
                _callElement = value;
            }
        }
        [ProtoMember(3, IsRequired = false, Name=@"numOfChildren", DataFormat = DataFormat.ZigZag)]
        public int NumOfChildren
        {
            get
            {
                if (_numOfChildren != null)
                {
                    return _numOfChildren.GetValueOrDefault();
                }

                return 0;
            }
            set
            {
                _numOfChildren = value;
            }
        }

        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool NumOfChildrenSpecified
        {
            get
            {
                return null != this._numOfChildren;
            }
            set
            {
                // Setting true on an absent count stores 0, and setting false on a present count
                // removes it; any other call does nothing.
                if (value == (null == this._numOfChildren))
                    this._numOfChildren = value ? NumOfChildren : (int?)null;
            }
        }
        private bool ShouldSerializeNumOfChildren() { return NumOfChildrenSpecified; }
        private void ResetNumOfChildren() { NumOfChildrenSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
