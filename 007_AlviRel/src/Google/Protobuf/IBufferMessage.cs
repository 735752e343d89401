/*
 * Messages that parse and serialize directly through a ParseContext and a WriteContext passed by
 * ref.
 */
namespace Google.Protobuf
{
    internal interface IBufferMessage : IMessage
    {
        void InternalMergeFrom(ref ParseContext ctx);
        void InternalWriteTo(ref WriteContext ctx);
    }
}
