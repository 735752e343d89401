/*
 * Holds one stack frame as a protobuf-net message: class name, method name, file name and line
 * number, each optional and carried under wire tags 2 to 5. Every field keeps a nullable backing
 * value, so "never set" stays distinct from an empty string or zero. The public getters hide that
 * difference by returning "" or 0, and the Has properties expose it. Fields with unknown tags that
 * are met while reading are kept in the extension object, so a later write can carry them.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using ProtoBuf.Meta;

namespace com.ralbevel.ee.dto.pb {
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"ADStackTraceElement")]
  internal class ADStackTraceElement : global::ProtoBuf.IExtensible {
    public ADStackTraceElement() {}
    private string _className;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"className", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ClassName {
      get { return _className ?? ""; }
      set { _className = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool HasClassName {
      get { return _className != null; }
      // This only acts when the request differs from the current state. Setting true on an unset
      // field stores the getter's fallback, so the field becomes "". Setting false on a set field
      // drops it back to null. The other two cases change nothing.
      set { if (value == (_className == null)) _className = value ? ClassName : null; }
    }
    /// <summary>
    /// IsClassNameSet and ClearClassName only forward to HasClassName, reading or clearing the
    /// presence flag through the setter above.
    /// </summary>
    private bool IsClassNameSet() { return HasClassName; }
    private void ClearClassName() { HasClassName = false; }
    private string _methodName;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"methodName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string MethodName {
      get { return _methodName ?? ""; }
      set { _methodName = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool HasMethodName {
      get { return _methodName != null; }
      set { if (value == (_methodName == null)) _methodName = value ? MethodName : null; }
    }
    private bool IsMethodNameSet() { return HasMethodName; }
    private void ClearMethodName() { HasMethodName = false; }
    private string _fileName;
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = @"fileName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string FileName {
      get { return _fileName ?? ""; }
      set { _fileName = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool HasFileName {
      get { return _fileName != null; }
      set { if (value == (_fileName == null)) _fileName = value ? FileName : null; }
    }
    private bool IsFileNameSet() { return HasFileName; }
    private void ClearFileName() { HasFileName = false; }
    private int? _lineNumber;
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name = @"lineNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int LineNumber {
      get { return (int?)this._lineNumber ?? default(int); }
      set { this._lineNumber = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool HasLineNumber { get { return _lineNumber != null; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing){ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
