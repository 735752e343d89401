/*
 * Describes a stack trace entry as a protobuf-net message, with a numeric id in field 2, a name in
 * field 3 and an exception message in field 4. Each value sits in a nullable backing field, so the
 * getters return 0 or "" when unset. The ...Specified properties report whether a value was
 * actually given, and where a ShouldSerialize... method exists the serializer uses it to skip
 * absent fields.
 */
#pragma warning disable 1591, 1573, 0612
namespace com.ralbevel.ee.dto.pb {
  /// <summary>
  /// Inside this namespace the name StackTrace resolves to this class, not to
  /// System.Diagnostics.StackTrace.
  /// </summary>
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name = @"StackTrace")]
  internal class StackTrace : global::ProtoBuf.IExtensible {
    #region Public Properties

    #region Public Properties
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"applicationDiagnosticDataId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long applicationDiagnosticDataId {
      // Unset reads as 0, so a missing id and an id of 0 look alike here;
      // applicationDiagnosticDataIdSpecified separates them.
      get => _applicationDiagnosticDataId ?? default;
      set => _applicationDiagnosticDataId = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool applicationDiagnosticDataIdSpecified {
      get => _applicationDiagnosticDataId != null;
      // Changes state only when needed: true on an unset id stores 0, and false sets it back to
      // null so field 2 is skipped.
      set { if (value == (_applicationDiagnosticDataId == null)) _applicationDiagnosticDataId = value ? this.applicationDiagnosticDataId : (long?)null; }
    }
    private bool ShouldSerializeapplicationDiagnosticDataId() => applicationDiagnosticDataIdSpecified;
    private void ResetapplicationDiagnosticDataId() => applicationDiagnosticDataIdSpecified = false;

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"applicationDiagnosticDataName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string applicationDiagnosticDataName {
      get => _applicationDiagnosticDataName ?? "";
      set => _applicationDiagnosticDataName = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool applicationDiagnosticDataNameSpecified {
      get => _applicationDiagnosticDataName != null;
      set { if (value == (_applicationDiagnosticDataName == null)) _applicationDiagnosticDataName = value ? this.applicationDiagnosticDataName : (string)null; }
    }
    private bool ShouldSerializeapplicationDiagnosticDataName() => applicationDiagnosticDataNameSpecified;
    private void ResetapplicationDiagnosticDataName() => applicationDiagnosticDataNameSpecified = false;

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"exceptionMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string exceptionMessage {
      get => _exceptionMessage ?? "";
      set => _exceptionMessage = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool exceptionMessageSpecified {
      // True whenever the backing string is non-null, including an explicitly assigned "".
      get => _exceptionMessage != null;
      set { if (value == (_exceptionMessage == null)) _exceptionMessage = value ? this.exceptionMessage : (string)null; }
    }

    #endregion
    #endregion
    /// <summary>
    /// Null means absent; assigning through a public setter, even "" or 0, makes the value present.
    /// </summary>
    private long? _applicationDiagnosticDataId;
    private string _applicationDiagnosticDataName;
    private string _exceptionMessage;
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Lazily backs protobuf-net extension data, keeping fields read with numbers this class does
    /// not declare.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
  }

}

#pragma warning restore 1591, 1573, 0612
