using System;
using System.Collections.Generic;
using AlviRel.ProtoBufNet;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Event about business transactions. The common event fields are nested in parent rather than
    /// inherited.
    /// </summary>
    [Serializable, ProtoContract(Name = @"BTEventData")]
    internal class BTEventData : AlviRel.ProtoBufNet.IExtensible
    {
      public BTEventData() {}
        
      private AgentEventData _parent;
      [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public AgentEventData parent
      {
        get { return _parent; }
        set { _parent = value; }
      }
      /// <summary>
      /// Read-only repeated field. Incoming IDs are appended and duplicates are kept.
      /// </summary>
      private readonly List<long> _btIDs = new List<long>();
      [global::AlviRel.ProtoBufNet.ProtoMember(2, Name = @"btIDs", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
      public List<long> btIDs
      {
        get { return _btIDs; }
      }

      global::AlviRel.ProtoBufNet.IExtension extensionObject;
      global::AlviRel.ProtoBufNet.IExtension AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        => AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
