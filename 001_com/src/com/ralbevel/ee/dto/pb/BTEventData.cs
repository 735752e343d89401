/*
 * Pairs a shared AgentEventData with a repeated list of 64-bit identifiers; the parent sits in tag
 * 1, so the common event fields are nested rather than inherited.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"BTEventData")]
    internal class BTEventData : ProtoBuf.IExtensible
    {
      public BTEventData() {}
        
      private AgentEventData _parent;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public AgentEventData parent
      {
        get { return _parent; }
        set { _parent = value; }
      }
      /// <summary>
      /// Created with the object and never replaced, so it is empty rather than null when no
      /// identifiers arrive.
      /// </summary>
      private readonly List<long> _btIDs = new List<long>();
      [global::ProtoBuf.ProtoMember(2, Name = @"btIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public List<long> btIDs
      {
        get { return _btIDs; }
      }

      global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
