using System;
using System.ComponentModel;
using System.Xml.Serialization;
using AlviRel.ProtoBufNet;
namespace com.ralbevel.ee.dto.pb {
    /// <summary>
    /// Slowness thresholds for a business transaction. Tag 1 is unused, and every member is an
    /// optional nested message that stays null when not sent.
    /// </summary>
    [global::System.Serializable, AlviRel.ProtoBufNet.ProtoContract(Name=@"BTRequestThresholds")]
    internal class BTRequestThresholds : global::AlviRel.ProtoBufNet.IExtensible {
        /// <summary>
        /// Each threshold kind has its own tag, so reordering these fields is safe but renumbering
        /// them breaks compatibility.
        /// </summary>
        private RequestThreshold _startingNodeSlowThreshold=null;
        private RequestThreshold _startingNodeExtremelySlowThreshold=null;
        private RequestThreshold _exitCallSlowThreshold=null;
        private RequestThreshold _continuingSegmentSlowThreshold=null;
        /// <summary>
        /// Stall and percentile settings are separate messages, so a receiver must handle either
        /// one being null on its own.
        /// </summary>
        private StallConfiguration _stallConfig=null;
        private PercentileConfiguration _percentileConfig=null;
        [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = false, Name=@"startingNodeSlowThreshold", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RequestThreshold startingNodeSlowThreshold {
            get { return _startingNodeSlowThreshold; }
            set { _startingNodeSlowThreshold = value; }
        }
        [global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired = false, Name=@"startingNodeExtremelySlowThreshold", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RequestThreshold startingNodeExtremelySlowThreshold {
            get { return _startingNodeExtremelySlowThreshold; }
            set { _startingNodeExtremelySlowThreshold = value; }
        }
        [global::AlviRel.ProtoBufNet.ProtoMember(4, IsRequired = false, Name=@"exitCallSlowThreshold", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RequestThreshold exitCallSlowThreshold {
            get { return _exitCallSlowThreshold; }
            set { _exitCallSlowThreshold = value; }
        }
        [global::AlviRel.ProtoBufNet.ProtoMember(5, IsRequired = false, Name=@"continuingSegmentSlowThreshold", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RequestThreshold continuingSegmentSlowThreshold {
            get { return _continuingSegmentSlowThreshold; }
            set { _continuingSegmentSlowThreshold = value; }
        }
        [global::AlviRel.ProtoBufNet.ProtoMember(6, IsRequired = false, Name=@"stallConfig", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StallConfiguration stallConfig {
            get { return _stallConfig; }
            set { _stallConfig = value; }
        }
        [global::AlviRel.ProtoBufNet.ProtoMember(7, IsRequired = false, Name=@"percentileConfig", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PercentileConfiguration percentileConfig {
            get { return _percentileConfig; }
            set { _percentileConfig = value; }
        }
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;
        /// <summary>
        /// Unknown fields from newer senders are kept here and written back out on
        /// re-serialization.
        /// </summary>
        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
