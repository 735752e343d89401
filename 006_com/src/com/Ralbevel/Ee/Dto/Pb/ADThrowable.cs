/*
 * Describes one thrown error as a protobuf-net message: an optional class name under tag 2 and its
 * stack frames as a repeated ADStackTraceElement field under tag 3. Fields with unrecognised tags
 * are kept in the extension object.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

namespace com.ralbevel.ee.dto.pb {
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"ADThrowable")]
  internal class ADThrowable : global::ProtoBuf.IExtensible {
    public ADThrowable() {}
    private string _className;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"className", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ClassName {
      get { return _className ?? ""; }
      set { _className = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasClassName {
      get { return _className != null; }
      set { if (value == (_className == null)) _className = value ? ClassName : null; }
    }
    private bool IsClassNameSet() { return HasClassName; }
    private void ClearClassName() { HasClassName = false; }
    /// <summary>
    /// The list is created once and only exposed through a getter, so callers and the deserializer
    /// add frames to this same instance instead of replacing it. An empty list writes no tag 3
    /// entries.
    /// </summary>
    private readonly List<ADStackTraceElement> _adStackTraceElements = new List<ADStackTraceElement>();
    [global::ProtoBuf.ProtoMemberAttribute(3, Name = @"adStackTraceElements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<ADStackTraceElement> StackTraceElements {
      get { return _adStackTraceElements; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing){ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
