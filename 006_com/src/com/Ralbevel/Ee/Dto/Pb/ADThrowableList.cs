using System;
using System.Collections.Generic;
using AlviRel.ProtoBufNet;
using AlviRel.ProtoBufNet.Meta;

namespace com.ralbevel.ee.dto.pb {
  /// <summary>
  /// Batch of recorded exceptions sent together. Field 2 repeats one entry per exception.
  /// </summary>
  [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContractAttribute(Name = @"ADThrowableList")]
  internal class ADThrowableList : global::AlviRel.ProtoBufNet.IExtensible {
    public ADThrowableList() {}
    /// <summary>
    /// Never null. Callers add to this instance, and decoding appends to it as well.
    /// </summary>
    private readonly List<ADThrowable> _adthrowableList = new List<ADThrowable>();
    [global::AlviRel.ProtoBufNet.ProtoMemberAttribute(2, Name = @"adthrowableList", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
    public List<ADThrowable> Throwables {
      get { return _adthrowableList; }
    }
    private global::AlviRel.ProtoBufNet.IExtension extensionObject;
    global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing){ return AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
