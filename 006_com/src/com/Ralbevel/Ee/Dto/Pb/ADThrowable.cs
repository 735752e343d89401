using System;
using System.ComponentModel;
using System.Collections.Generic;
using AlviRel.ProtoBufNet;
using AlviRel.ProtoBufNet.Meta;

namespace com.ralbevel.ee.dto.pb {
  /// <summary>
  /// One recorded exception: its class name plus its frames in list order.
  /// </summary>
  [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContractAttribute(Name = @"ADThrowable")]
  internal class ADThrowable : global::AlviRel.ProtoBufNet.IExtensible {
    public ADThrowable() {}
    private string _className;
    [global::AlviRel.ProtoBufNet.ProtoMemberAttribute(2, IsRequired = false, Name = @"className", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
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
    /// The list is readonly and created eagerly. The deserializer appends to it, so it is never
    /// null, and an exception with no frames is an empty list.
    /// </summary>
    private readonly List<ADStackTraceElement> _adStackTraceElements = new List<ADStackTraceElement>();
    /// <summary>
    /// Repeated field with no IsRequired, so an empty list writes nothing.
    /// </summary>
    [global::AlviRel.ProtoBufNet.ProtoMemberAttribute(3, Name = @"adStackTraceElements", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
    public List<ADStackTraceElement> StackTraceElements {
      get { return _adStackTraceElements; }
    }
    private global::AlviRel.ProtoBufNet.IExtension extensionObject;
    global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing){ return AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
