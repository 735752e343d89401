using System;
using System.Collections.Generic;
using AlviRel.ProtoBufNet;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Diagnostic session event. It wraps the common event data in field 1 and lists the related
    /// transaction IDs in field 2.
    /// </summary>
    [Serializable, ProtoContract(Name = @"DiagnosticSessionEventData")]
    internal class DiagnosticSessionEventData : AlviRel.ProtoBufNet.IExtensible
    {
      public DiagnosticSessionEventData() {}
        
      private AgentEventData _parent;
      [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public AgentEventData parent
      {
        get { return _parent; }
        set { _parent = value; }
      }
      /// <summary>
      /// No setter, so the list instance lives as long as the object. Callers add to it rather than
      /// replace it.
      /// </summary>
      private readonly List<long> _businessTransactionIds = new List<long>();
      [global::AlviRel.ProtoBufNet.ProtoMember(2, Name = @"businessTransactionIds", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
      public List<long> businessTransactionIds
      {
        get { return _businessTransactionIds; }
      }

      global::AlviRel.ProtoBufNet.IExtension extensionObject;
      global::AlviRel.ProtoBufNet.IExtension AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        => AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
