/*
 * Groups six optional sub-messages in a protobuf-net contract: four RequestThreshold values, a
 * StallConfiguration and a PercentileConfiguration. Each is a plain reference that defaults to
 * null and is left out of the output when null. A reader therefore sees a missing threshold as
 * null rather than as an empty object. The class does no checking or combining of the thresholds
 * itself.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, ProtoBuf.ProtoContract(Name=@"BTRequestThresholds")]
    internal class BTRequestThresholds : global::ProtoBuf.IExtensible {
        private RequestThreshold _startingNodeSlowThreshold=null;
        private RequestThreshold _startingNodeExtremelySlowThreshold=null;
        private RequestThreshold _exitCallSlowThreshold=null;
        private RequestThreshold _continuingSegmentSlowThreshold=null;
        private StallConfiguration _stallConfig=null;
        private PercentileConfiguration _percentileConfig=null;
        /// <summary>
        /// Tags begin at 2 and no property takes tag 1, so any field 1 found in incoming data is
        /// not bound here and goes to the extension object instead. The tag numbers identify fields
        /// on the wire, so changing one makes existing data map to a different field.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"startingNodeSlowThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RequestThreshold startingNodeSlowThreshold {
            get { return _startingNodeSlowThreshold; }
            set { _startingNodeSlowThreshold = value; }
        }
        /// <summary>
        /// Kept as a separate RequestThreshold from startingNodeSlowThreshold; nothing here
        /// enforces any ordering between the two values.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"startingNodeExtremelySlowThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RequestThreshold startingNodeExtremelySlowThreshold {
            get { return _startingNodeExtremelySlowThreshold; }
            set { _startingNodeExtremelySlowThreshold = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"exitCallSlowThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RequestThreshold exitCallSlowThreshold {
            get { return _exitCallSlowThreshold; }
            set { _exitCallSlowThreshold = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"continuingSegmentSlowThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RequestThreshold continuingSegmentSlowThreshold {
            get { return _continuingSegmentSlowThreshold; }
            set { _continuingSegmentSlowThreshold = value; }
        }
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"stallConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StallConfiguration stallConfig {
            get { return _stallConfig; }
            set { _stallConfig = value; }
        }
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"percentileConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PercentileConfiguration percentileConfig {
            get { return _percentileConfig; }
            set { _percentileConfig = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Holds unmapped fields. It is created on demand when createIfMissing is true and may
        /// otherwise be null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
