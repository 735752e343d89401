/*
 * Stores an agent's controller connection settings as a protobuf message: application names, host
 * and port, SSL and certificate options, account credentials, proxy settings and several feature
 * switches. The second partial section seeds defaults in OnConstruction and can build an instance
 * from a parsed ControllerType. Values then leave as bytes through CalculateSize and
 * InternalWriteTo, and come back through InternalMergeFrom, which fills the same properties. Every
 * constructor runs OnConstruction first, so copied, parsed or XML values replace the defaults
 * rather than the reverse. String setters reject null, which is why the XML constructor turns
 * missing values into empty strings before assigning them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace AlviRel.Agent.Conf {

  #region Messages
  ///<summary>
  /// An Agent Configuration placeholder
  ///</summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ControllerConfiguration : pb::IMessage<ControllerConfiguration>, pb::IBufferMessage {
    /// <summary>
    /// A single shared parser whose factory calls the parameterless constructor, so each parsed
    /// message starts from the OnConstruction defaults and only fields present in the input
    /// overwrite them.
    /// </summary>
    private static readonly pb::MessageParser<ControllerConfiguration> _parser = new pb::MessageParser<ControllerConfiguration>(() => new ControllerConfiguration());
    /// <summary>
    /// Holds any tag this type does not recognise. It stays null until such a field is read or
    /// merged, and it is carried through copying, equality, hashing, sizing and writing so
    /// unrecognised data survives a round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public static pb::MessageParser<ControllerConfiguration> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public static pbr::MessageDescriptor Descriptor {
      // Finds this message's descriptor by position 12 in the reflection class's message list;
      // that index must match where this message sits in that descriptor's list.
      get { return global::AlviRel.Agent.Conf.ConfigurationProtocolBuffersReflection.Descriptor.MessageTypes[12]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public ControllerConfiguration() {
      // The body of this hook is in the second partial section; calling it here is what gives
      // every instance its port, username and config-deployment defaults.
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public ControllerConfiguration(ControllerConfiguration other) : this() {
      // Chains to this() so the defaults are set first, then every field is replaced. The list is
      // cloned so that adding names to the copy leaves the source untouched; strings and bools can
      // simply be assigned because they are immutable or value types.
      applicationNames_ = other.applicationNames_.Clone();
      host_ = other.host_;
      port_ = other.port_;
      useSsl_ = other.useSsl_;
      username_ = other.username_;
      password_ = other.password_;
      useProxy_ = other.useProxy_;
      proxyHost_ = other.proxyHost_;
      proxyPort_ = other.proxyPort_;
      useProxyAuthentication_ = other.useProxyAuthentication_;
      proxyUserName_ = other.proxyUserName_;
      proxyPassword_ = other.proxyPassword_;
      proxyDomain_ = other.proxyDomain_;
      defaultApplication_ = other.defaultApplication_;
      useHighavailability_ = other.useHighavailability_;
      enableTls12_ = other.enableTls12_;
      enableConfigDeployment_ = other.enableConfigDeployment_;
      forceHttpWebRequest_ = other.forceHttpWebRequest_;
      useSslMutualAuth_ = other.useSslMutualAuth_;
      sslMutualAuthCertificate_ = other.sslMutualAuthCertificate_;
      sslCertificateFile_ = other.sslCertificateFile_;
      sslCertificateDirectory_ = other.sslCertificateDirectory_;
      // Copies the unknown-field set as well, so a copy writes out the same unrecognised data; a
      // null set stays null.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public ControllerConfiguration Clone() {
      // Returns an independent copy through the copy constructor, with its own application-name
      // list.
      return new ControllerConfiguration(this);
    }

    /// <summary>Field number for the "applicationNames" field.</summary>
    public const int ApplicationNamesFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 shifted left three bits (8) plus wire type 2, length-delimited. The same
    /// codec both writes each name and reads them back in InternalMergeFrom, so the two stay in
    /// agreement.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_applicationNames_codec
        = pb::FieldCodec.ForString(10);
    /// <summary>
    /// Readonly and exposed without a setter: callers change the list in place, and merging or
    /// parsing appends to it rather than replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<string> applicationNames_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public pbc::RepeatedField<string> ApplicationNames {
      // Returns the live list, not a copy, so changes made through this property alter the message
      // directly.
      get { return applicationNames_; }
    }

    /// <summary>Field number for the "host" field.</summary>
    public const int HostFieldNumber = 2;
    /// <summary>
    /// Starts empty rather than null. Empty is also the value that is left off the wire, so an
    /// empty host never appears in the output.
    /// </summary>
    private string host_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public string Host {
      get { return host_; }
      set {
        // CheckNotNull throws on null, so assigning an empty string is the only way to clear the
        // host.
        host_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "port" field.</summary>
    public const int PortFieldNumber = 3;
    /// <summary>
    /// Before OnConstruction runs this holds 0. Because zero is never written, a sender that sets
    /// Port to 0 leaves it off the wire, and the reader falls back to the constructor default.
    /// </summary>
    private int port_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public int Port {
      get { return port_; }
      set {
        // No range check: any int, including negatives or values above 65535, is stored and
        // serialized unchanged.
        port_ = value;
      }
    }

    /// <summary>Field number for the "useSsl" field.</summary>
    public const int UseSslFieldNumber = 4;
    private bool useSsl_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public bool UseSsl {
      get { return useSsl_; }
      set {
        useSsl_ = value;
      }
    }

    /// <summary>Field number for the "username" field.</summary>
    public const int UsernameFieldNumber = 5;
    private string username_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public string Username {
      get { return username_; }
      set {
        username_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "password" field.</summary>
    public const int PasswordFieldNumber = 6;
    /// <summary>
    /// Kept as a plain string like the other credentials, and copied, compared and hashed like any
    /// other field.
    /// </summary>
    private string password_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public string Password {
      get { return password_; }
      set {
        password_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "useProxy" field.</summary>
    public const int UseProxyFieldNumber = 7;
    private bool useProxy_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public bool UseProxy {
      get { return useProxy_; }
      set {
        useProxy_ = value;
      }
    }

    /// <summary>Field number for the "proxyHost" field.</summary>
    public const int ProxyHostFieldNumber = 8;
    private string proxyHost_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public string ProxyHost {
      get { return proxyHost_; }
      set {
        proxyHost_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "proxyPort" field.</summary>
    public const int ProxyPortFieldNumber = 9;
    /// <summary>
    /// Like Port, this takes any int unchecked. The XML constructor copies the proxy port here
    /// without validation.
    /// </summary>
    private int proxyPort_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public int ProxyPort {
      get { return proxyPort_; }
      set {
        proxyPort_ = value;
      }
    }

    /// <summary>Field number for the "useProxyAuthentication" field.</summary>
    public const int UseProxyAuthenticationFieldNumber = 10;
    private bool useProxyAuthentication_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public bool UseProxyAuthentication {
      get { return useProxyAuthentication_; }
      set {
        useProxyAuthentication_ = value;
      }
    }

    /// <summary>Field number for the "proxyUserName" field.</summary>
    public const int ProxyUserNameFieldNumber = 11;
    private string proxyUserName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public string ProxyUserName {
      get { return proxyUserName_; }
      set {
        proxyUserName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "proxyPassword" field.</summary>
    public const int ProxyPasswordFieldNumber = 12;
    private string proxyPassword_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public string ProxyPassword {
      get { return proxyPassword_; }
      set {
        proxyPassword_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "proxyDomain" field.</summary>
    public const int ProxyDomainFieldNumber = 13;
    private string proxyDomain_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public string ProxyDomain {
      get { return proxyDomain_; }
      set {
        proxyDomain_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "defaultApplication" field.</summary>
    public const int DefaultApplicationFieldNumber = 14;
    private string defaultApplication_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public string DefaultApplication {
      get { return defaultApplication_; }
      set {
        defaultApplication_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "useHighavailability" field.</summary>
    public const int UseHighavailabilityFieldNumber = 15;
    private bool useHighavailability_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public bool UseHighavailability {
      get { return useHighavailability_; }
      set {
        useHighavailability_ = value;
      }
    }

    /// <summary>Field number for the "enableTls12" field.</summary>
    public const int EnableTls12FieldNumber = 16;
    private bool enableTls12_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public bool EnableTls12 {
      get { return enableTls12_; }
      set {
        enableTls12_ = value;
      }
    }

    /// <summary>Field number for the "enableConfigDeployment" field.</summary>
    public const int EnableConfigDeploymentFieldNumber = 17;
    private bool enableConfigDeployment_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public bool EnableConfigDeployment {
      get { return enableConfigDeployment_; }
      set {
        enableConfigDeployment_ = value;
      }
    }

    /// <summary>Field number for the "forceHttpWebRequest" field.</summary>
    public const int ForceHttpWebRequestFieldNumber = 18;
    private bool forceHttpWebRequest_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public bool ForceHttpWebRequest {
      get { return forceHttpWebRequest_; }
      set {
        forceHttpWebRequest_ = value;
      }
    }

    /// <summary>Field number for the "useSslMutualAuth" field.</summary>
    public const int UseSslMutualAuthFieldNumber = 19;
    private bool useSslMutualAuth_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public bool UseSslMutualAuth {
      get { return useSslMutualAuth_; }
      set {
        useSslMutualAuth_ = value;
      }
    }

    /// <summary>Field number for the "sslMutualAuthCertificate" field.</summary>
    public const int SslMutualAuthCertificateFieldNumber = 20;
    private string sslMutualAuthCertificate_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public string SslMutualAuthCertificate {
      get { return sslMutualAuthCertificate_; }
      set {
        sslMutualAuthCertificate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "sslCertificateFile" field.</summary>
    public const int SslCertificateFileFieldNumber = 21;
    private string sslCertificateFile_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public string SslCertificateFile {
      get { return sslCertificateFile_; }
      set {
        sslCertificateFile_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "sslCertificateDirectory" field.</summary>
    public const int SslCertificateDirectoryFieldNumber = 22;
    private string sslCertificateDirectory_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public string SslCertificateDirectory {
      get { return sslCertificateDirectory_; }
      set {
        sslCertificateDirectory_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public override bool Equals(object other) {
      // The `as` cast turns any object of another type into null, which the typed overload treats
      // as not equal.
      return Equals(other as ControllerConfiguration);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public bool Equals(ControllerConfiguration other) {
      // Comparing with null is false, and comparing with the same instance short-circuits to true
      // before any field is checked.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares the name lists element by element in order, so the same names in a different
      // order make the messages unequal.
      if(!applicationNames_.Equals(other.applicationNames_)) return false;
      // The string == operator compares by value, so two separately built but identical hosts
      // count as equal.
      if (Host != other.Host) return false;
      if (Port != other.Port) return false;
      if (UseSsl != other.UseSsl) return false;
      if (Username != other.Username) return false;
      if (Password != other.Password) return false;
      if (UseProxy != other.UseProxy) return false;
      if (ProxyHost != other.ProxyHost) return false;
      if (ProxyPort != other.ProxyPort) return false;
      if (UseProxyAuthentication != other.UseProxyAuthentication) return false;
      if (ProxyUserName != other.ProxyUserName) return false;
      if (ProxyPassword != other.ProxyPassword) return false;
      if (ProxyDomain != other.ProxyDomain) return false;
      if (DefaultApplication != other.DefaultApplication) return false;
      if (UseHighavailability != other.UseHighavailability) return false;
      if (EnableTls12 != other.EnableTls12) return false;
      if (EnableConfigDeployment != other.EnableConfigDeployment) return false;
      if (ForceHttpWebRequest != other.ForceHttpWebRequest) return false;
      if (UseSslMutualAuth != other.UseSslMutualAuth) return false;
      if (SslMutualAuthCertificate != other.SslMutualAuthCertificate) return false;
      if (SslCertificateFile != other.SslCertificateFile) return false;
      if (SslCertificateDirectory != other.SslCertificateDirectory) return false;
      // The static object.Equals call treats two null unknown-field sets as equal and defers to
      // the set's own Equals otherwise.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each field that differs from its zero value. Fields
      // left at their default add nothing, which mirrors what gets written to the wire.
      int hash = 1;
      // The list's hash is always included; unlike the scalar fields it has no emptiness guard.
      hash ^= applicationNames_.GetHashCode();
      if (Host.Length != 0) hash ^= Host.GetHashCode();
      if (Port != 0) hash ^= Port.GetHashCode();
      if (UseSsl != false) hash ^= UseSsl.GetHashCode();
      if (Username.Length != 0) hash ^= Username.GetHashCode();
      if (Password.Length != 0) hash ^= Password.GetHashCode();
      if (UseProxy != false) hash ^= UseProxy.GetHashCode();
      if (ProxyHost.Length != 0) hash ^= ProxyHost.GetHashCode();
      if (ProxyPort != 0) hash ^= ProxyPort.GetHashCode();
      if (UseProxyAuthentication != false) hash ^= UseProxyAuthentication.GetHashCode();
      if (ProxyUserName.Length != 0) hash ^= ProxyUserName.GetHashCode();
      if (ProxyPassword.Length != 0) hash ^= ProxyPassword.GetHashCode();
      if (ProxyDomain.Length != 0) hash ^= ProxyDomain.GetHashCode();
      if (DefaultApplication.Length != 0) hash ^= DefaultApplication.GetHashCode();
      if (UseHighavailability != false) hash ^= UseHighavailability.GetHashCode();
      if (EnableTls12 != false) hash ^= EnableTls12.GetHashCode();
      if (EnableConfigDeployment != false) hash ^= EnableConfigDeployment.GetHashCode();
      if (ForceHttpWebRequest != false) hash ^= ForceHttpWebRequest.GetHashCode();
      if (UseSslMutualAuth != false) hash ^= UseSslMutualAuth.GetHashCode();
      if (SslMutualAuthCertificate.Length != 0) hash ^= SslMutualAuthCertificate.GetHashCode();
      if (SslCertificateFile.Length != 0) hash ^= SslCertificateFile.GetHashCode();
      if (SslCertificateDirectory.Length != 0) hash ^= SslCertificateDirectory.GetHashCode();
      // The unknown fields contribute only when at least one has been read or merged in.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public override string ToString() {
      // Renders the message through the library's JSON diagnostic formatter; the DebuggerDisplay
      // attribute on the class shows this same text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based writer, which calls InternalWriteTo below, so that method is
      // the only place that defines the byte layout.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes one tag-10 entry per name; an empty list writes nothing.
      applicationNames_.WriteTo(ref output, _repeated_applicationNames_codec);
      // A proto3 string equal to "" is skipped, so a reader keeps whatever default it has for
      // Host.
      if (Host.Length != 0) {
        // 18 is (2 << 3) | 2: field 2, length-delimited.
        output.WriteRawTag(18);
        output.WriteString(Host);
      }
      if (Port != 0) {
        // 24 is (3 << 3) | 0: field 3 as a varint.
        output.WriteRawTag(24);
        output.WriteInt32(Port);
      }
      if (UseSsl != false) {
        // 32 is field 4 as a varint. The bool takes one byte, and the branch runs only when it is
        // true.
        output.WriteRawTag(32);
        output.WriteBool(UseSsl);
      }
      if (Username.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(Username);
      }
      if (Password.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Password);
      }
      if (UseProxy != false) {
        output.WriteRawTag(56);
        output.WriteBool(UseProxy);
      }
      if (ProxyHost.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(ProxyHost);
      }
      if (ProxyPort != 0) {
        output.WriteRawTag(72);
        output.WriteInt32(ProxyPort);
      }
      if (UseProxyAuthentication != false) {
        output.WriteRawTag(80);
        output.WriteBool(UseProxyAuthentication);
      }
      if (ProxyUserName.Length != 0) {
        output.WriteRawTag(90);
        output.WriteString(ProxyUserName);
      }
      if (ProxyPassword.Length != 0) {
        output.WriteRawTag(98);
        output.WriteString(ProxyPassword);
      }
      if (ProxyDomain.Length != 0) {
        output.WriteRawTag(106);
        output.WriteString(ProxyDomain);
      }
      if (DefaultApplication.Length != 0) {
        output.WriteRawTag(114);
        output.WriteString(DefaultApplication);
      }
      if (UseHighavailability != false) {
        output.WriteRawTag(120);
        output.WriteBool(UseHighavailability);
      }
      if (EnableTls12 != false) {
        // Field 16 gives 16 << 3 = 128, which is too big for one varint byte. It is therefore sent
        // as 128 (low seven bits 0 with the continuation bit set) followed by 1.
        output.WriteRawTag(128, 1);
        output.WriteBool(EnableTls12);
      }
      // Tag 136, 1 is field 17 (17 << 3 = 136) as a varint. It has no guard, so every message
      // carries these three bytes whether the value is true or false.
      output.WriteRawTag(136, 1);
      output.WriteBool(EnableConfigDeployment);
      if (ForceHttpWebRequest != false) {
        output.WriteRawTag(144, 1);
        output.WriteBool(ForceHttpWebRequest);
      }
      if (UseSslMutualAuth != false) {
        output.WriteRawTag(152, 1);
        output.WriteBool(UseSslMutualAuth);
      }
      if (SslMutualAuthCertificate.Length != 0) {
        // 162, 1 encodes (20 << 3) | 2 = 162, a length-delimited field 20, as two varint bytes.
        output.WriteRawTag(162, 1);
        output.WriteString(SslMutualAuthCertificate);
      }
      if (SslCertificateFile.Length != 0) {
        output.WriteRawTag(170, 1);
        output.WriteString(SslCertificateFile);
      }
      if (SslCertificateDirectory.Length != 0) {
        // 178, 1 encodes (22 << 3) | 2 = 178: the low seven bits, 50, with the continuation bit
        // set give 178, followed by 1.
        output.WriteRawTag(178, 1);
        output.WriteString(SslCertificateDirectory);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, after every known field, in the form they were read.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public int CalculateSize() {
      // Each branch mirrors the matching branch in InternalWriteTo. A mismatch would make the
      // computed length disagree with the bytes actually written, so the two must be changed
      // together.
      int size = 0;
      size += applicationNames_.CalculateSize(_repeated_applicationNames_codec);
      if (Host.Length != 0) {
        // One tag byte plus ComputeStringSize, which counts the length prefix and the UTF-8 bytes.
        // For example, Host "abc" gives 1 + (1 + 3) = 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Host);
      }
      if (Port != 0) {
        // The varint length depends on the value. 8090 lies between 128 and 16383, so it needs two
        // bytes and the field costs 1 + 2 = 3.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Port);
      }
      if (UseSsl != false) {
        // One tag byte plus one byte for a true bool.
        size += 1 + 1;
      }
      if (Username.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Username);
      }
      if (Password.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Password);
      }
      if (UseProxy != false) {
        size += 1 + 1;
      }
      if (ProxyHost.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProxyHost);
      }
      if (ProxyPort != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ProxyPort);
      }
      if (UseProxyAuthentication != false) {
        size += 1 + 1;
      }
      if (ProxyUserName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProxyUserName);
      }
      if (ProxyPassword.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProxyPassword);
      }
      if (ProxyDomain.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProxyDomain);
      }
      if (DefaultApplication.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DefaultApplication);
      }
      if (UseHighavailability != false) {
        size += 1 + 1;
      }
      if (EnableTls12 != false) {
        // Field numbers of 16 and above need a two-byte tag, hence 2 rather than 1.
        size += 2 + 1;
      }
      // Always counted, matching the unguarded write of EnableConfigDeployment.
      size += 2 + 1;
      if (ForceHttpWebRequest != false) {
        size += 2 + 1;
      }
      if (UseSslMutualAuth != false) {
        size += 2 + 1;
      }
      if (SslMutualAuthCertificate.Length != 0) {
        // Two tag bytes plus the length-prefixed UTF-8 size of the certificate string.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(SslMutualAuthCertificate);
      }
      if (SslCertificateFile.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(SslCertificateFile);
      }
      if (SslCertificateDirectory.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(SslCertificateDirectory);
      }
      if (_unknownFields != null) {
        // Adds the exact byte count of the stored unrecognised fields, which are written back
        // unchanged.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public void MergeFrom(ControllerConfiguration other) {
      // Merging from null changes nothing.
      if (other == null) {
        return;
      }
      // Appends rather than replaces, so merging the same source twice lists its names twice.
      applicationNames_.Add(other.applicationNames_);
      // Only values that differ from their zero value overwrite this instance. An empty, 0 or
      // false field in the source leaves the current value in place, so a merge cannot reset a
      // field to its default.
      if (other.Host.Length != 0) {
        Host = other.Host;
      }
      if (other.Port != 0) {
        Port = other.Port;
      }
      if (other.UseSsl != false) {
        UseSsl = other.UseSsl;
      }
      if (other.Username.Length != 0) {
        Username = other.Username;
      }
      if (other.Password.Length != 0) {
        Password = other.Password;
      }
      if (other.UseProxy != false) {
        UseProxy = other.UseProxy;
      }
      if (other.ProxyHost.Length != 0) {
        ProxyHost = other.ProxyHost;
      }
      if (other.ProxyPort != 0) {
        ProxyPort = other.ProxyPort;
      }
      if (other.UseProxyAuthentication != false) {
        UseProxyAuthentication = other.UseProxyAuthentication;
      }
      if (other.ProxyUserName.Length != 0) {
        ProxyUserName = other.ProxyUserName;
      }
      if (other.ProxyPassword.Length != 0) {
        ProxyPassword = other.ProxyPassword;
      }
      if (other.ProxyDomain.Length != 0) {
        ProxyDomain = other.ProxyDomain;
      }
      if (other.DefaultApplication.Length != 0) {
        DefaultApplication = other.DefaultApplication;
      }
      if (other.UseHighavailability != false) {
        UseHighavailability = other.UseHighavailability;
      }
      if (other.EnableTls12 != false) {
        EnableTls12 = other.EnableTls12;
      }
      if (other.EnableConfigDeployment != false) {
        EnableConfigDeployment = other.EnableConfigDeployment;
      }
      if (other.ForceHttpWebRequest != false) {
        ForceHttpWebRequest = other.ForceHttpWebRequest;
      }
      if (other.UseSslMutualAuth != false) {
        UseSslMutualAuth = other.UseSslMutualAuth;
      }
      if (other.SslMutualAuthCertificate.Length != 0) {
        SslMutualAuthCertificate = other.SslMutualAuthCertificate;
      }
      if (other.SslCertificateFile.Length != 0) {
        SslCertificateFile = other.SslCertificateFile;
      }
      if (other.SslCertificateDirectory.Length != 0) {
        SslCertificateDirectory = other.SslCertificateDirectory;
      }
      // Combines both unknown-field sets so that unrecognised data from both messages is kept.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to the buffer-based reader, which drives InternalMergeFrom below.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.15.8")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Fields may arrive in any
      // order, and repeated scalars overwrite each other, so the last one wins.
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below is stored instead of dropped. This includes a known field
            // number with an unexpected wire type: a length-delimited Port arrives as (3 << 3) | 2
            // = 26, not 24, and so lands here.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Appends every name found, so names spread over several tag-10 entries are collected
            // in order.
            applicationNames_.AddEntriesFrom(ref input, _repeated_applicationNames_codec);
            break;
          }
          case 18: {
            // Goes through the property setter. ReadString never yields null, so the setter's null
            // check does not fire.
            Host = input.ReadString();
            break;
          }
          case 24: {
            Port = input.ReadInt32();
            break;
          }
          case 32: {
            UseSsl = input.ReadBool();
            break;
          }
          case 42: {
            Username = input.ReadString();
            break;
          }
          case 50: {
            Password = input.ReadString();
            break;
          }
          case 56: {
            UseProxy = input.ReadBool();
            break;
          }
          case 66: {
            ProxyHost = input.ReadString();
            break;
          }
          case 72: {
            ProxyPort = input.ReadInt32();
            break;
          }
          case 80: {
            UseProxyAuthentication = input.ReadBool();
            break;
          }
          case 90: {
            ProxyUserName = input.ReadString();
            break;
          }
          case 98: {
            ProxyPassword = input.ReadString();
            break;
          }
          case 106: {
            ProxyDomain = input.ReadString();
            break;
          }
          case 114: {
            DefaultApplication = input.ReadString();
            break;
          }
          case 120: {
            UseHighavailability = input.ReadBool();
            break;
          }
          case 128: {
            // The two wire bytes 128, 1 decode to the single tag value 128, which is why this case
            // uses one number.
            EnableTls12 = input.ReadBool();
            break;
          }
          case 136: {
            // Decodes the tag 136 that is always written, so a stored false replaces the true
            // default set by the parser's constructor.
            EnableConfigDeployment = input.ReadBool();
            break;
          }
          case 144: {
            ForceHttpWebRequest = input.ReadBool();
            break;
          }
          case 152: {
            UseSslMutualAuth = input.ReadBool();
            break;
          }
          case 162: {
            SslMutualAuthCertificate = input.ReadString();
            break;
          }
          case 170: {
            SslCertificateFile = input.ReadString();
            break;
          }
          case 178: {
            // Tag 178 is field 22, length-delimited, matching the two-byte tag written in
            // InternalWriteTo.
            SslCertificateDirectory = input.ReadString();
            break;
          }
        }
      }
    }
  }
  #endregion

#pragma warning restore 1591, 0612, 3021
}

#endregion

#region Designer generated code

namespace AlviRel.Agent.Conf {
  public sealed partial class ControllerConfiguration {
    /// <summary>
    /// Runs at the start of every constructor, including the copy constructor and the parser
    /// factory, so these defaults are set before any copied, parsed or XML values overwrite them.
    /// Because proto3 skips a field equal to its zero value, a Port of 0 or an empty Username is
    /// never written, and a reader ends up back at 8090 or the built-in username.
    /// EnableConfigDeployment is always written, so a false value reads back as false.
    /// </summary>
    partial void OnConstruction()
    {
        Port = 8090;
        Username = "ralbevel-agent@customer1";
        EnableConfigDeployment = true;
    }

    /// <summary>
    /// Returns true when there is some Certificate specified inside the xml file.
    /// </summary>
    public bool TrustedSslCertificateProvided()
    {
        // Checks only that a path string is present, not that the file or directory exists. Either
        // one alone is enough, and when both are empty the result is false.
        return !string.IsNullOrEmpty(SslCertificateFile)
            || !string.IsNullOrEmpty(SslCertificateDirectory);
    }

    /// <summary>
    /// Creates a new instance of this type from a parsed controller.xml definition. Does
    /// not validate that the xml was valid before converting.
    /// </summary>
    public ControllerConfiguration(AlviRel.Agent.Conf.Types.ControllerType controller)
        : this()
    {
        // A single Application takes precedence: when it is set, any Applications list is ignored,
        // even if marked as specified.
        if (controller.Application != null)
        {
            // Single Application
            DefaultApplication = controller.Application.Name ?? string.Empty;
            // The list receives the raw name, while DefaultApplication receives the name with null
            // turned into an empty string.
            ApplicationNames.Add(controller.Application.Name);
        }
        else if (controller.ApplicationsSpecified)
        {
            // Multiple Applications
            if (controller.Applications.Count == 1)
            {
                // When only one Applications defined, then there is no need for a default
                DefaultApplication = controller.Applications[0].Name ?? string.Empty;
                // With exactly one entry, that entry becomes the default whether or not it is
                // marked Default.
                ApplicationNames.Add(controller.Applications[0].Name);
            }
            else
            {
                // With several applications, every name is added in order. DefaultApplication ends
                // up as the last entry marked Default; for example, with A, B(default) and
                // C(default) it becomes "C". When none is marked, it stays empty.
                foreach (var app in controller.Applications)
                {
                    ApplicationNames.Add(app.Name);
                    if (app.Default)
                    {
                        DefaultApplication = app.Name ?? string.Empty;
                    }
                }
            }
        }

        // Always assigned, so a missing host leaves an empty string, which is then omitted on the
        // wire.
        Host = controller.Host ?? string.Empty;

        // The Specified flag keeps the 8090 default when the XML has no port; only an explicit
        // port replaces it.
        if (controller.PortSpecified)
        {
          Port = controller.Port;
        }

        if (controller.SslSpecified)
        {
          UseSsl = controller.Ssl;
        }

        // Both mutual-auth values come only from the element when it is present; otherwise they
        // keep their false and empty defaults.
        if (controller.Ssl_Mutual_Auth != null)
        {
            UseSslMutualAuth = controller.Ssl_Mutual_Auth.Enabled;
            SslMutualAuthCertificate = controller.Ssl_Mutual_Auth.Certificate ?? string.Empty;
        }

        if (controller.Account != null)
        {
            // An empty or missing account name keeps the constructor's default username. The
            // password below is still taken from the account element.
            if (!string.IsNullOrEmpty(controller.Account.Name))
            {
                // the username is https is using the format of "ralbevel-agent@account_name"
                Username = "ralbevel-agent@" + controller.Account.Name;
            }
            // Set whenever the account element exists, even when the name was empty and the
            // default username was kept.
            Password = controller.Account.Password ?? string.Empty;
        }

        // Unlike the neighbouring switches, this has no Specified check, so the parsed object's
        // value always replaces the true set in OnConstruction.
        EnableConfigDeployment = controller.Enable_Config_Deployment;

        // Proxy fields are filled only when the proxy is enabled. A disabled proxy element leaves
        // every proxy field at its default, even if it names a host.
        if (controller.Proxy != null && controller.Proxy.Enabled)
        {
            UseProxy = true;
            ProxyHost = controller.Proxy.Host ?? string.Empty;
            // Copied unchecked, so 0 or an out-of-range value passes straight through to
            // ProxyPort.
            ProxyPort = controller.Proxy.Port;

            // Authentication is read only inside an enabled proxy, and only when its own Enabled
            // flag is set; otherwise the credential fields stay empty.
            if (controller.Proxy.Authentication != null && controller.Proxy.Authentication.Enabled)
            {
                UseProxyAuthentication = true;
                ProxyUserName = controller.Proxy.Authentication.User_Name ?? string.Empty;
                ProxyPassword = controller.Proxy.Authentication.Password ?? string.Empty;
                ProxyDomain = controller.Proxy.Authentication.Domain ?? string.Empty;
            }
        }

        // Each of these Specified checks lets the XML override a default only when the attribute
        // was actually present.
        if (controller.High_AvailabilitySpecified)
        {
            UseHighavailability = controller.High_Availability;
        }

        if (controller.Enable_Tls12Specified)
        {
            EnableTls12 = controller.Enable_Tls12;
        }

        if (controller.Force_Http_Web_RequestSpecified)
        {
          ForceHttpWebRequest = controller.Force_Http_Web_Request;
        }

        // Always assigned, with missing values turned into empty strings. These two paths are what
        // TrustedSslCertificateProvided inspects.
        SslCertificateFile = controller.Ssl_Certificate_File ?? string.Empty;
        SslCertificateDirectory = controller.Ssl_Certificate_Directory ?? string.Empty;
    }
  }
}

#endregion Designer generated code
