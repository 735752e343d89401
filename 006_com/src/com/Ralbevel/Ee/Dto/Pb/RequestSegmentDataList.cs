/*
 * Holds a repeated list of RequestSegmentData messages for protobuf-net, written as field 2. The
 * warnings about missing XML docs and obsolete members stay suppressed until the matching restore
 * at the end.
 */
#pragma warning disable 1591, 1573, 0612
namespace com.ralbevel.ee.dto.pb {
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name = @"RequestSegmentDataList")]
  internal class RequestSegmentDataList : global::ProtoBuf.IExtensible {
    private readonly global::System.Collections.Generic.List<com.ralbevel.ee.dto.pb.RequestSegmentData> _requestsegmentdataList = new global::System.Collections.Generic.List<com.ralbevel.ee.dto.pb.RequestSegmentData>();
    /// <summary>
    /// The list has no setter, so the instance is fixed for the object's life: add to it or clear
    /// it, don't replace it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name = @"requestsegmentdataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.ralbevel.ee.dto.pb.RequestSegmentData> requestsegmentdataList {
      get { return _requestsegmentdataList; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
  }
}

#pragma warning restore 1591, 1573, 0612
