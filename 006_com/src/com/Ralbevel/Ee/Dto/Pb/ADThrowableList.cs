/*
 * Wraps any number of ADThrowable messages as repeated tag 2 of a protobuf-net message, so a batch
 * of errors travels as one payload.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

namespace com.ralbevel.ee.dto.pb {
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"ADThrowableList")]
  internal class ADThrowableList : global::ProtoBuf.IExtensible {
    public ADThrowableList() {}
    /// <summary>
    /// This list is readonly and is never null. An empty list encodes to no entries.
    /// </summary>
    private readonly List<ADThrowable> _adthrowableList = new List<ADThrowable>();
    [global::ProtoBuf.ProtoMemberAttribute(2, Name = @"adthrowableList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<ADThrowable> Throwables {
      get { return _adthrowableList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing){ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
