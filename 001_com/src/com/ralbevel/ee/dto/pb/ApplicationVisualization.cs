/*
 * Carries a list of ApplicationComponentRelationship messages as one protobuf message, and that
 * repeated field with tag 2 is its only data member.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;

namespace com.ralbevel.ee.dto.pb
{
  [System.Serializable, ProtoContract(Name=@"ApplicationVisualization")]
  internal class ApplicationVisualization : ProtoBuf.IExtensible
  {
    /// <summary>
    /// Readonly and never null, so deserialization fills this same list, and an empty list writes
    /// nothing to the wire.
    /// </summary>
    private readonly List<ApplicationComponentRelationship> _applicationComponentRelationships = new List<ApplicationComponentRelationship>();

    [ProtoMember(2, Name=@"applicationComponentRelationships", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<ApplicationComponentRelationship> applicationComponentRelationships
    {
      get { return _applicationComponentRelationships; }
    }
    

    IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    private IExtension extensionObject;
  }
}
