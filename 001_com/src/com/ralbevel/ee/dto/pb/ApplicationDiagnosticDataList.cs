/*
 * Wraps a repeated set of ApplicationDiagnosticData messages in one protobuf contract, so a whole
 * collection can be serialized or deserialized as a single message.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;

namespace com.ralbevel.ee.dto.pb
{
  [System.Serializable, ProtoContract(Name=@"ApplicationDiagnosticDataList")]
  internal class ApplicationDiagnosticDataList : ProtoBuf.IExtensible
  {
    private readonly List<ApplicationDiagnosticData> _applicationdiagnosticdataList = new List<ApplicationDiagnosticData>();

    [ProtoMember(2, Name=@"applicationdiagnosticdataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<ApplicationDiagnosticData> applicationdiagnosticdataList
    {
      get { return _applicationdiagnosticdataList; }
    }
    

    /// <summary>
    /// Lets protobuf-net keep fields with tags this class does not declare, creating the store on
    /// demand when createIfMissing is true.
    /// </summary>
    IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    private IExtension extensionObject;
  }
}
