/*
 * The core protobuf message contract: merge from a coded stream, write to one, compute the encoded
 * size and expose the descriptor. The generic form adds merging from another message.
 */
using System;
using Google.Protobuf.Reflection;

namespace Google.Protobuf
{
    public interface IMessage
    {
        void MergeFrom(CodedInputStream input);

        void WriteTo(CodedOutputStream output);

        int CalculateSize();

        MessageDescriptor Descriptor { get; }
    }

    public interface IMessage<T> : IMessage, IEquatable<T>, IDeepCloneable<T> where T: IMessage<T>
    {
        void MergeFrom(T message);
    }
}
