/*
 * Holds one protobuf-net message with a parent object, a name, optional lower and upper integer
 * bounds and a disable flag, under member tags 1 to 5. Each scalar keeps a nullable or null-able
 * backing field, so an unset value can be told apart from zero, false or an explicit string. The
 * public property returns the stored value or a fallback, and a matching Has property reports the
 * set state; most Has properties can also change it. Fields read from the wire that match no
 * member are kept in an extension object reached through IExtensible.
 */
namespace com.ralbevel.ee.dto.pb {
    using ProtoBuf;
    
    
    [System.SerializableAttribute()]
    [ProtoContractAttribute(Name="HttpErrorReturnCode")]
    internal partial class HttpErrorReturnCode : IExtensible {
        
        /// <summary>
        /// Tag 1 reference with no fallback; it reads as null until assigned or deserialized.
        /// </summary>
        private APersistentObject _parent;
        
        /// <summary>
        /// Null means the name is unset; only the Name getter substitutes a fallback, so this field
        /// stays null and HasName stays false.
        /// </summary>
        private string _name;
        
        /// <summary>
        /// Nullable so that an explicit 0 differs from an unset bound; the same holds for the upper
        /// bound and the disable flag below.
        /// </summary>
        private int? _lowerBound;
        
        private int? _upperBound;
        
        private bool? _disable;
        
        /// <summary>
        /// Created lazily by Extensible.GetExtensionObject when createIfMissing is true; null until
        /// then.
        /// </summary>
        private IExtension extensionObject;
        
        public HttpErrorReturnCode() {
        }
        
        [ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public APersistentObject Parent {
            get {
                return this._parent;
            }
            set {
                this._parent = value;
            }
        }
        
        [ProtoMember(2, IsRequired=false, Name="name", DataFormat=DataFormat.Default)]
        public string Name {
            get {
                string name = this._name;
                if ((name == null)) {
                    // The fallback comes from ic.r with fixed arguments and is not stored, so a
                    // later read calls ic.r again.
                    name = AlviRel.Agent.Interceptors.ic.r(1004335581, 8, null);
                }
                return name;
            }
            set {
                this._name = value;
            }
        }
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HasName {
            get {
                return !(this._name == null);
            }
            set {
                // Acts only when the requested state differs from the current one. For example,
                // HasName = true with _name null stores the fallback from Name, and HasName =
                // false with _name set stores null. Asking for the state already in place changes
                // nothing.
                if ((value == (this._name == null))) {
                    string name = null;
                    if (value) {
                        name = this.Name;
                    }
                    this._name = name;
                }
            }
        }
        
        private bool IsNameSet() {
            return this.HasName;
        }
        
        /// <summary>
        /// Goes through the HasName setter, so a name that is already unset stays untouched.
        /// </summary>
        private void ClearName() {
            this.HasName = false;
        }
        
        /// <summary>
        /// TwosComplement writes a plain varint, so a negative bound takes ten bytes on the wire.
        /// </summary>
        [ProtoMember(3, IsRequired=false, Name="lowerBound", DataFormat=DataFormat.TwosComplement)]
        public int LowerBound {
            get {
                // An unset bound reads as 0, the same as an explicit 0; HasLowerBound is the only
                // way to tell the two apart.
                return this._lowerBound.GetValueOrDefault();
            }
            set {
                this._lowerBound = new int?(value);
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool HasLowerBound {
            get {
                return this._lowerBound.HasValue;
            }
        }
        
        [ProtoMember(4, IsRequired=false, Name="upperBound", DataFormat=DataFormat.TwosComplement)]
        public int UpperBound {
            get {
                return this._upperBound.GetValueOrDefault();
            }
            set {
                this._upperBound = new int?(value);
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool HasUpperBound {
            get {
                return this._upperBound.HasValue;
            }
            set {
                // Setting true on an unset bound stores GetValueOrDefault, which is 0; setting
                // false drops any stored value.
                if ((value == (!this._upperBound.HasValue))) {
                    if ((!value)) {
                        this._upperBound = default(int?);
                    }
                    else {
                        this._upperBound = new int?(this.UpperBound);
                    }
                }
            }
        }
        
        [ProtoMember(5, IsRequired=false, Name="disable", DataFormat=DataFormat.Default)]
        public bool Disable {
            get {
                return this._disable.GetValueOrDefault();
            }
            set {
                this._disable = new bool?(value);
            }
        }
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HasDisable {
            get {
                bool hasDisable = this._disable.HasValue;
                return hasDisable;
            }
            set {
                // Same pattern as HasUpperBound: switching to set stores false, and switching to
                // unset discards the flag.
                if ((value == (!this._disable.HasValue))) {
                    if ((!value)) {
                        this._disable = default(bool?);
                    }
                    else {
                        this._disable = new bool?(this.Disable);
                    }
                }
            }
        }
        
        private bool IsDisableSet() {
            return this.HasDisable;
        }
        
        private void ClearDisable() {
            this.HasDisable = false;
        }
        
        IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            // Passes the field by ref so that any store created on demand is kept on this
            // instance.
            IExtension result = Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            return result;
        }
    }
}
