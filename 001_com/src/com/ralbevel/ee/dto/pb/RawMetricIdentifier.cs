/*
 * Describes one metric in a protobuf-net message: a numeric id under tag 2 and six strings under
 * tags 3 to 8. Each field keeps a nullable or null-able backing value, so an unset field differs
 * from 0 or an explicit string. String getters never return null: when a field is unset they
 * return a value from ic.r with fixed arguments but leave the field null. Most fields have a Has
 * property that reports the set state and can switch it; the name field only reports it. Fields
 * from the wire that match no member go to the extension object behind IExtensible.
 */
namespace com.ralbevel.ee.dto.pb {
    using ProtoBuf;
    
    
    [System.SerializableAttribute()]
    [ProtoContractAttribute(Name="RawMetricIdentifier")]
    internal partial class RawMetricIdentifier : IExtensible {
        
        /// <summary>
        /// Nullable so that an unset id differs from an explicit 0.
        /// </summary>
        private long? _id;
        
        /// <summary>
        /// Null means unset for each of the six strings; only the getters apply fallbacks.
        /// </summary>
        private string _name;
        
        private string _timeRollupType;
        
        private string _clusterRollupType;
        
        private string _holeType;
        
        private string _agentType;
        
        private string _liteAlertConfigId;
        
        /// <summary>
        /// Null until GetExtensionObject is called with createIfMissing true.
        /// </summary>
        private IExtension extensionObject;
        
        public RawMetricIdentifier() {
        }
        
        [ProtoMember(2, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement)]
        public long Id {
            get {
                // An unset id reads as 0; use HasId to tell it from a stored 0.
                return this._id.GetValueOrDefault();
            }
            set {
                this._id = new long?(value);
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool HasId {
            get {
                return this._id.HasValue;
            }
            set {
                // Acts only when the requested state differs from the current one; switching to
                // set stores 0 from GetValueOrDefault, and switching to unset drops the id.
                if ((value == (!this._id.HasValue))) {
                    if ((!value)) {
                        this._id = default(long?);
                    }
                    else {
                        this._id = new long?(this.Id);
                    }
                }
            }
        }
        
        [ProtoMember(3, IsRequired=false, Name="name", DataFormat=DataFormat.Default)]
        public string Name {
            get {
                string name = this._name;
                if ((name == null)) {
                    // Uses the same ic.r arguments as the AgentType fallback, so both give the
                    // same default.
                    name = AlviRel.Agent.Interceptors.ic.r(1004335581, 8, null);
                }
                return name;
            }
            set {
                this._name = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool HasName {
            get {
                return !(this._name == null);
            }
        }
        
        [ProtoMember(4, IsRequired=false, Name="timeRollupType", DataFormat=DataFormat.Default)]
        public string TimeRollupType {
            get {
                string timeRollupType = this._timeRollupType;
                if ((timeRollupType == null)) {
                    // Each string getter asks ic.r on every read of an unset field, because the
                    // result is never stored.
                    timeRollupType = AlviRel.Agent.Interceptors.ic.r(1004335574, 3, null);
                }
                return timeRollupType;
            }
            set {
                this._timeRollupType = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool HasTimeRollupType {
            get {
                return !(this._timeRollupType == null);
            }
            set {
                // Acts only when the state would change. For example, HasTimeRollupType = true
                // with the field null stores the fallback from TimeRollupType, so the field is no
                // longer null. Setting false on a stored value makes it null, and repeating the
                // current state changes nothing.
                if ((value == (this._timeRollupType == null))) {
                    string timeRollupType = null;
                    if (value) {
                        timeRollupType = this.TimeRollupType;
                    }
                    this._timeRollupType = timeRollupType;
                }
            }
        }
        
        private bool IsTimeRollupTypeSet() {
            return this.HasTimeRollupType;
        }
        
        /// <summary>
        /// Uses the HasTimeRollupType setter, so clearing an unset field does nothing.
        /// </summary>
        private void ClearTimeRollupType() {
            this.HasTimeRollupType = false;
        }
        
        [ProtoMember(5, IsRequired=false, Name="clusterRollupType", DataFormat=DataFormat.Default)]
        public string ClusterRollupType {
            get {
                string clusterRollupType = this._clusterRollupType;
                if ((clusterRollupType == null)) {
                    clusterRollupType = AlviRel.Agent.Interceptors.ic.r(1004335568, 5, null);
                }
                return clusterRollupType;
            }
            set {
                this._clusterRollupType = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool HasClusterRollupType {
            get {
                return !(this._clusterRollupType == null);
            }
            set {
                // Same pattern as HasTimeRollupType: switching to set keeps the fallback from the
                // getter.
                if ((value == (this._clusterRollupType == null))) {
                    string clusterRollupType = null;
                    if (value) {
                        clusterRollupType = this.ClusterRollupType;
                    }
                    this._clusterRollupType = clusterRollupType;
                }
            }
        }
        
        private bool IsClusterRollupTypeSet() {
            return this.HasClusterRollupType;
        }
        
        private void ClearClusterRollupType() {
            this.HasClusterRollupType = false;
        }
        
        [ProtoMember(6, IsRequired=false, Name="holeType", DataFormat=DataFormat.Default)]
        public string HoleType {
            get {
                string holeType = this._holeType;
                if ((holeType == null)) {
                    // Shares its ic.r arguments with the LiteAlertConfigId fallback below.
                    holeType = AlviRel.Agent.Interceptors.ic.r(1004335573, 0, null);
                }
                return holeType;
            }
            set {
                this._holeType = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool HasHoleType {
            get {
                return !(this._holeType == null);
            }
            set {
                // Same state-change check; only a transition between set and unset writes the
                // field.
                if ((value == (this._holeType == null))) {
                    string holeType = null;
                    if (value) {
                        holeType = this.HoleType;
                    }
                    this._holeType = holeType;
                }
            }
        }
        
        private bool IsHoleTypeSet() {
            return this.HasHoleType;
        }
        
        private void ClearHoleType() {
            this.HasHoleType = false;
        }
        
        [ProtoMember(7, IsRequired=false, Name="agentType", DataFormat=DataFormat.Default)]
        public string AgentType {
            get {
                string agentType = this._agentType;
                if ((agentType == null)) {
                    agentType = AlviRel.Agent.Interceptors.ic.r(1004335581, 8, null);
                }
                return agentType;
            }
            set {
                this._agentType = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool HasAgentType {
            get {
                return !(this._agentType == null);
            }
            set {
                // Switching to set fills the field with the same fallback Name uses when it is
                // unset.
                if ((value == (this._agentType == null))) {
                    string agentType = null;
                    if (value) {
                        agentType = this.AgentType;
                    }
                    this._agentType = agentType;
                }
            }
        }
        
        private bool IsAgentTypeSet() {
            return this.HasAgentType;
        }
        
        private void ClearAgentType() {
            this.HasAgentType = false;
        }
        
        [ProtoMember(8, IsRequired=false, Name="liteAlertConfigId", DataFormat=DataFormat.Default)]
        public string LiteAlertConfigId {
            get {
                string liteAlertConfigId = this._liteAlertConfigId;
                if ((liteAlertConfigId == null)) {
                    // Same fallback arguments as HoleType, so both unset fields read alike.
                    liteAlertConfigId = AlviRel.Agent.Interceptors.ic.r(1004335573, 0, null);
                }
                return liteAlertConfigId;
            }
            set {
                this._liteAlertConfigId = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool HasLiteAlertConfigId {
            get {
                return !(this._liteAlertConfigId == null);
            }
            set {
                // Switching to unset stores null; switching to set stores the fallback from the
                // getter.
                if ((value == (this._liteAlertConfigId == null))) {
                    string liteAlertConfigId = null;
                    if (value) {
                        liteAlertConfigId = this.LiteAlertConfigId;
                    }
                    this._liteAlertConfigId = liteAlertConfigId;
                }
            }
        }
        
        private bool IsLiteAlertConfigIdSet() {
            return this.HasLiteAlertConfigId;
        }
        
        /// <summary>
        /// Goes through the Has setter, so the field ends up null whatever it held before.
        /// </summary>
        private void ClearLiteAlertConfigId() {
            this.HasLiteAlertConfigId = false;
        }
        
        IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            // The ref argument lets a store created on demand be written back to this instance.
            IExtension result = Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            return result;
        }
    }
}
