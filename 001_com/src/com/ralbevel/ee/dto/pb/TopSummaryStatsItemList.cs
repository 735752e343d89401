/*
 * Wraps a list of TopSummaryStatsItem records in one protobuf-net message, so a whole batch can be
 * serialized as repeated field 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="TopSummaryStatsItemList")]
    class TopSummaryStatsItemList : IExtensible
    {
        /// <summary>
        /// Created once and never replaced. Callers and the deserializer fill this same instance,
        /// so Items is never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<TopSummaryStatsItem> _topsummarystatsitemList = new global::System.Collections.Generic.List<TopSummaryStatsItem>();
        [global::ProtoBuf.ProtoMember(2, Name=@"topsummarystatsitemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<TopSummaryStatsItem> Items
        {
            get { return _topsummarystatsitemList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
