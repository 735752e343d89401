/*
 * Defines the protobuf-net contracts for messages passed between processes. Two fixed-width
 * headers carry a command or status code and a message size. The bodies carry profiler and
 * application agent configuration, diagnostic log lines with their levels, and performance counter
 * definitions. Every contract implements IExtensible, so fields with tags a class doesn't declare
 * are kept in a lazily created extension object and written back out when the message is
 * serialized again.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Communication.IPC.proto {
  /// <summary>
  /// Result codes are pinned to explicit numbers so both sides decode the same integer the same
  /// way. Zero is success, and each nonzero value names a kind of failure.
  /// </summary>
  public enum CommandResult {
    COMMAND_SUCCESS = 0,
    COMMAND_NOT_SUPPORTED = 1,
    ERROR_INVALID_SIZE = 2,
    ERROR_PROCESSING_DATA = 3,
    ERROR_INVALID_DATA = 4    
  }

  /// <summary>
  /// Both fields are required, so they are always written, and both use FixedSize, so each takes
  /// four value bytes whatever its number. A header is therefore always 10 bytes: one tag byte and
  /// four value bytes per field. For example, cmd 1 with sizeOfMessage 300 encodes to the same
  /// length as cmd 0 with sizeOfMessage 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestHeader")]
  internal class RequestHeader : global::ProtoBuf.IExtensible {
    private int _cmd;
    private int _sizeOfMessage;
    /// <summary>
    /// Stores fields with undeclared tags. It stays null until protobuf-net asks for it with
    /// createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    public RequestHeader() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"cmd", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public int cmd {
      get {return _cmd;}
      set {_cmd = value;}
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"sizeOfMessage", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public int sizeOfMessage {
      get {return _sizeOfMessage;}
      set {_sizeOfMessage = value;}
    }

    /// <summary>
    /// Passes the field by ref so the shared helper can create the extension store on first need
    /// and keep it. A message without unknown fields never allocates one.
    /// </summary>
    global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
  }
  
  /// <summary>
  /// Uses the same layout as RequestHeader, with status in tag 1 in place of cmd. Because both
  /// fields are required and fixed-size, it also always encodes to 10 bytes.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResponseHeader")]
  internal class ResponseHeader : global::ProtoBuf.IExtensible {
    private int _status;
    private int _sizeOfMessage;
    private global::ProtoBuf.IExtension extensionObject;

    public ResponseHeader() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public int status {
      get {return _status;}
      set {_status = value;}
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"sizeOfMessage", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public int sizeOfMessage {
      get {return _sizeOfMessage;}
      set {_sizeOfMessage = value;}
    }

    global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
  }
  
  /// <summary>
  /// Both fields are optional and carry a DefaultValue, so protobuf-net skips any field equal to
  /// its default. A processId of 0 or an empty appPoolId is not written, and it reads back as that
  /// same default, so a receiver can't tell zero from absent.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProfilerConfigurationArgs")]
  public class ProfilerConfigurationArgs : global::ProtoBuf.IExtensible {
    private int _processId;
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Starts as "" so that an omitted appPoolId reads as an empty string rather than null.
    /// </summary>
    private string _appPoolId = "";

    public ProfilerConfigurationArgs() { }

    /// <summary>
    /// TwosComplement writes a varint, so small process ids take fewer bytes than the fixed-size
    /// header fields.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int processId {
      get {return _processId;}
      set {_processId = value;}
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"appPoolId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string appPoolId {
      get {return _appPoolId;}
      set {_appPoolId = value;}
    }

    global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
  }

  /// <summary>
  /// Both lists are get-only and created with the object. On decode, protobuf-net adds each
  /// repeated entry to the existing list instead of assigning a new one, and on encode it writes
  /// one entry per item.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendDiagnosticArgs")]
  internal class SendDiagnosticArgs : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;
    private readonly global::System.Collections.Generic.List<string> _message = new System.Collections.Generic.List<string>();

    public SendDiagnosticArgs() {}

    [global::ProtoBuf.ProtoMember(1, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> message
    {
      get {return _message;}
    }
  
    private readonly global::System.Collections.Generic.List<global::AlviRel.Agent.Conf.LogLevelType> _level = new System.Collections.Generic.List<global::AlviRel.Agent.Conf.LogLevelType>();
    /// <summary>
    /// Each LogLevelType is written as its underlying integer in varint form. Renumbering that enum
    /// changes what the other process reads.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<global::AlviRel.Agent.Conf.LogLevelType> level
    {
      get { return _level; }
    }

    global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
  }

  /// <summary>
  /// The only field is omitted when it is 0, so decoding an empty message yields enabled 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendDiagnosticResponse")]
  public class SendDiagnosticResponse : global::ProtoBuf.IExtensible
  {
    private uint _enabled;
    private global::ProtoBuf.IExtension extensionObject;

    public SendDiagnosticResponse() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint enabled
    {
      get {return _enabled;}
      set {_enabled = value;}
    }

    global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
  }

  /// <summary>
  /// Tags 1 to 8 identify the fields on the wire. Changing a tag number, or reusing one for another
  /// field, breaks decoding against any peer still using the old numbers. Each string defaults to
  /// "" and each int to 0, and a field holding its default is not written.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AppAgentConfigurationArgs")]
  public class AppAgentConfigurationArgs : global::ProtoBuf.IExtensible
  {
    private int _processId;
    private int _appDomainId;
    private global::ProtoBuf.IExtension extensionObject;
    private string _appDomainName = "";
    private string _appName = "";
    private string _siteName = "";
    private string _port = "";
    private string _appPoolId = "";
    private string _commandLine = "";

    public AppAgentConfigurationArgs() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int processId
    {
      get {return _processId;}
      set {_processId = value;}
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"appDomainName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string appDomainName
    {
      get {return _appDomainName;}
      set {_appDomainName = value;}
    }
            
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"appDomainId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int appDomainId {
      get {return _appDomainId;}
      set {_appDomainId = value;}
    }
      
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"appName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string appName
    {
      get {return _appName;}
      set {_appName = value;}
    }

     [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"siteName", DataFormat = global::ProtoBuf.DataFormat.Default)]
     [global::System.ComponentModel.DefaultValue("")]
     public string siteName
     {
       get {return _siteName;}
       set {_siteName = value;}
     }
     
    /// <summary>
    /// The port is carried as a string, so any non-numeric text passes through unchanged.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"port", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string port {
      get {return _port;}
      set {_port = value;}
    }
     
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"appPoolId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string appPoolId
    {
      get {return _appPoolId;}
      set {_appPoolId = value;}
    }
      
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"commandLine", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string commandLine {
      get {return _commandLine;}
      set {_commandLine = value;}
    }

    global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
  }
  
  /// <summary>
  /// Describes one performance counter by category, counter name, optional display name, process id
  /// and a single-read flag. Equals and GetHashCode are overridden over those same five fields, so
  /// two separately built definitions for the same counter compare equal and can act as a single
  /// key in a set or dictionary.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PerfCounterMetricDefinition")]
  internal class PerfCounterMetricDefinition : global::ProtoBuf.IExtensible
  {
    private string _category = "";
    private string _name = "";
    private string _report_name = "";
    private int _pid;
    private bool _single_read;
    private global::ProtoBuf.IExtension extensionObject;

    public PerfCounterMetricDefinition() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"category", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string category
    {
      get {return _category;}
      set {_category = value;}
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get {return _name;}
      set {_name = value;}
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"report_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string report_name
    {
      get {return _report_name;}
      set {_report_name = value;}
    }
           
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"pid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int pid {
      get {return _pid;}
      set {_pid = value;}
    }

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"single_read", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool single_read {
      get {return _single_read;}
      set {_single_read = value;}
    }

    global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}

    /// <summary>
    /// Resets the three strings to "" before assigning them, so report_name is "" here unless an
    /// overload below sets it. protobuf-net creates instances through the parameterless
    /// constructor; these overloads are for building definitions in code.
    /// </summary>
    public PerfCounterMetricDefinition ( string cat, string counter, int processId, bool singleRead) 
    {
      _category = "";
      _name = "";
      _report_name = "";
      this.category = cat;
      this.name = counter;
      this.pid = processId;
      this.single_read = singleRead;
    }

    /// <summary>
    /// Looks up the id of the running process, so the definition refers to whichever process
    /// constructs it.
    /// </summary>
    public PerfCounterMetricDefinition ( string cat, string counter, bool singleRead)
      : this(cat, counter, System.Diagnostics.Process.GetCurrentProcess().Id, singleRead) {}
    
    /// <summary>
    /// Chains through the three-argument overload, so pid also comes from the current process.
    /// report_name is assigned last, replacing the "" set by the base constructor.
    /// </summary>
    public PerfCounterMetricDefinition ( string cat, string counter, string reportName, bool singleRead)
      : this(cat, counter, singleRead) 
    {
      this.report_name = reportName;
    }

    /// <summary>
    /// This is not a ProtoMember. It is computed on each read and never appears on the wire.
    /// </summary>
    public string title
    {
      get
      {
        // Any non-empty report_name overrides the built name. For example, category "Memory" and
        // name "Bytes" give \Memory(Bytes).
        if ( string.IsNullOrEmpty(report_name) )
        { 
          System.Text.StringBuilder sb = new System.Text.StringBuilder();
          sb.Append("\\").Append(category).Append("(").Append(name).Append(")");
          return sb.ToString();
        }
        else
        {
          return report_name;
        }
      }
    }
    
    /// <summary>
    /// Comparison is ordinal and case-sensitive, so "runtime" gives false. Because the literal is
    /// the receiver, a null category gives false instead of throwing.
    /// </summary>
    public bool isRuntimeCategory() {return "Runtime".Equals(this.category);}
    
    public override int GetHashCode()
    { 
      // Equal definitions always hash alike because the same fields feed Equals. XOR lets
      // different values cancel: category "A" with name "B" hashes the same as category "B" with
      // name "A", and Equals then tells them apart. single_read contributes only the lowest bit.
      int hash = pid ^ category.GetHashCode() ^ name.GetHashCode() ^ (single_read ? 1 : 0);
      // report_name is null only if null was assigned through the property. In that case it adds 0
      // to the hash.
      hash ^= report_name == null ? 0 : report_name.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Compares the cheap value fields first and the strings last, and each string match is ordinal
    /// and case-sensitive. A null report_name matches only another null: null against "" returns
    /// false at the check below, while null against null reaches the final line and returns true.
    /// </summary>
    public override bool Equals(object obj)
    {
      PerfCounterMetricDefinition other = obj as PerfCounterMetricDefinition;
      if ( other == null ) return false;
      if (pid != other.pid) return false;
      if (single_read != other.single_read) return false;
      if (!category.Equals(other.category)) return false;
      if (!name.Equals(other.name)) return false;
      if (report_name == null && other.report_name != null) return false;
      return report_name == null || report_name.Equals(other.report_name);
    }
    
    /// <summary>
    /// single_read is not printed, so two definitions that differ only in that flag give the same
    /// text.
    /// </summary>
    public override string ToString()
    {
      return "Category: " + category +
             ", Name: " + name +
             ", ReportName: " + report_name +
             ", PID: " + pid;
    }
  }
}
