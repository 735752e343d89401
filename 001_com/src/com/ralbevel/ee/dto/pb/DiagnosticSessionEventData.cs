/*
 * Wraps a shared AgentEventData parent in tag 1 together with a repeated list of long identifiers
 * in tag 2, the same shape as BTEventData under different names.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"DiagnosticSessionEventData")]
    internal class DiagnosticSessionEventData : ProtoBuf.IExtensible
    {
      public DiagnosticSessionEventData() {}
        
      /// <summary>
      /// Stays null until it is set or read from the wire; the common event fields exist only
      /// inside this nested object.
      /// </summary>
      private AgentEventData _parent;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public AgentEventData parent
      {
        get { return _parent; }
        set { _parent = value; }
      }
      /// <summary>
      /// Never null and has no setter, so callers add identifiers to the existing list.
      /// </summary>
      private readonly List<long> _businessTransactionIds = new List<long>();
      [global::ProtoBuf.ProtoMember(2, Name = @"businessTransactionIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public List<long> businessTransactionIds
      {
        get { return _businessTransactionIds; }
      }

      global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
