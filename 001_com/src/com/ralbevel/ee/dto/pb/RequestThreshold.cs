/*
 * Holds one request threshold as a protobuf-net message: an evaluation type string, a percentage
 * threshold with its evaluation minutes, a static threshold in milliseconds and a standard
 * deviation threshold. Every member is optional and stored as a nullable value or a string, where
 * null means unset. The getters hide this by returning a default, and the Specified properties
 * report the real state. The ShouldSerialize and Reset methods follow the protobuf-net naming
 * convention, letting the serializer skip unset members and clear them.
 */
namespace com.ralbevel.ee.dto.pb
{
    using global::ProtoBuf;
    using System;
    using System.ComponentModel;
    using global::AlviRel.Agent.Interceptors;

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="RequestThreshold")]
    internal class RequestThreshold : IExtensible
    {
        private string _evaluationType;
        /// <summary>
        /// Nullable backing fields separate unset from zero: an int? of null is absent, while 0 is
        /// a real value that gets written.
        /// </summary>
        private int? _percentageThreshold;
        private int? _percentageThresholdEvaluationMinutes;
        private int? _staticThresholdInMillis;
        private float? _standardDeviationThreshold;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Field numbers are the wire identity of each member. If one changes, data encoded earlier
        /// decodes into the wrong member or lands in the extension object.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="evaluationType", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string evaluationType
        {
            get { return _evaluationType ?? global::AlviRel.Agent.Interceptors.ic.r(1004335575, 2, null); }
            set { _evaluationType = value; }
        }
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool evaluationTypeSpecified
        {
            get { return _evaluationType != null; }
            set { _evaluationType = value ? evaluationType : (string) null; }
        }
        private bool ShouldSerializeevaluationType() { return evaluationTypeSpecified; }
        private void ResetevaluationType() { evaluationTypeSpecified = false; }

        /// <summary>
        /// TwosComplement writes the int as a plain varint, so small positive values take one or
        /// two bytes but any negative value takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="percentageThreshold", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int percentageThreshold
        {
            get { return _percentageThreshold ?? 0; }
            set { _percentageThreshold = value; }
        }
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool percentageThresholdSpecified
        {
            get { return _percentageThreshold != null; }
            // Worked case: with the field null, setting this to true stores percentageThreshold,
            // which reads 0, so the field becomes 0 and is serialized from then on; setting false
            // returns it to null.
            set { _percentageThreshold = value ? percentageThreshold : (int?) null; }
        }
        private bool ShouldSerializepercentageThreshold() { return percentageThresholdSpecified; }
        private void ResetpercentageThreshold() { percentageThresholdSpecified = false; }

        [global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="percentageThresholdEvaluationMinutes", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int percentageThresholdEvaluationMinutes
        {
            get { return _percentageThresholdEvaluationMinutes ?? 0; }
            set { _percentageThresholdEvaluationMinutes = value; }
        }
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool percentageThresholdEvaluationMinutesSpecified
        {
            get { return _percentageThresholdEvaluationMinutes != null; }
            set { _percentageThresholdEvaluationMinutes = value ? percentageThresholdEvaluationMinutes : (int?) null; }
        }
        private bool ShouldSerializepercentageThresholdEvaluationMinutes() { return percentageThresholdEvaluationMinutesSpecified; }
        private void ResetpercentageThresholdEvaluationMinutes() { percentageThresholdEvaluationMinutesSpecified = false; }

        [global::ProtoBuf.ProtoMember(5, IsRequired=false, Name="staticThresholdInMillis", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int staticThresholdInMillis
        {
            get { return _staticThresholdInMillis ?? 0; }
            set { _staticThresholdInMillis = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool staticThresholdInMillisSpecified
        {
            get { return _staticThresholdInMillis != null; }
            set { _staticThresholdInMillis = value ? staticThresholdInMillis : (int?) null; }
        }

        /// <summary>
        /// FixedSize encodes the float in four bytes whatever its value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired=false, Name="standardDeviationThreshold", DataFormat=global::ProtoBuf.DataFormat.FixedSize)]
        public float standardDeviationThreshold
        {
            get { return _standardDeviationThreshold ?? 0F; }
            set { _standardDeviationThreshold = value; }
        }
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool standardDeviationThresholdSpecified
        {
            get { return _standardDeviationThreshold != null; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
