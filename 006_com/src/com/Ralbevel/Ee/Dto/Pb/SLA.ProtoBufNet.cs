/*
 * Carries two optional thresholds as a protobuf-net contract named SLA, with field numbers 2 and 3
 * for the average response time and errors per minute limits. Fields it does not recognise are
 * kept in an extension store during deserialization, so they survive a later write.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="SLA")]
    internal class SLA : IExtensible
    {
        private Threshold _averageResponseTimeThreshold;
        
        private Threshold _errorsPerMinuteThreshold;
        
        private IExtension extensionObject;
        
        public SLA()
        {
        }
        
        /// <summary>
        /// Both thresholds default to null, and a null member is left out of the serialized output.
        /// </summary>
        [global::System.ComponentModel.DefaultValueAttribute(null), ProtoMember(2, IsRequired=false, Name="averageResponseTimeThreshold", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public Threshold AverageResponseTimeThreshold
        {
            get
            {
                return this._averageResponseTimeThreshold;
            }
            set
            {
                this._averageResponseTimeThreshold = value;
            }
        }
        
        [global::System.ComponentModel.DefaultValueAttribute(null), ProtoMember(3, IsRequired=false, Name="errorsPerMinuteThreshold", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public Threshold ErrorsPerMinuteThreshold
        {
            get
            {
                return this._errorsPerMinuteThreshold;
            }
            set
            {
                this._errorsPerMinuteThreshold = value;
            }
        }

        /// <summary>
        /// The extension store is created on demand only when b is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool b)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, b);
        }
    }
}
