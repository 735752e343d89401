/*
 * Declares the core message contracts of the protobuf runtime. IMessage covers merging from a
 * CodedInputStream, writing to a CodedOutputStream, the encoded size and the descriptor.
 * IMessage<T> adds typed merge, equality and deep cloning, and IExtendableMessage adds get, set,
 * has and clear for extensions. IBufferMessage and IExtensionValue work on ParseContext and
 * WriteContext passed by reference, and the two delegates read or write one value the same way.
 */
using System;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Google.Protobuf
{
    internal interface IBufferMessage : IMessage
    {
        void InternalMergeFrom(ref ParseContext ctx);

        void InternalWriteTo(ref WriteContext ctx);
    }

    internal interface ICustomDiagnosticMessage : IMessage
    {
        string ToDiagnosticString();
    }

    public interface IDeepCloneable<T>
    {
        T Clone();
    }

    public interface IExtendableMessage<T> : IMessage<T>, IMessage, IEquatable<T>, IDeepCloneable<T> where T : IExtendableMessage<T>
    {
        TValue GetExtension<TValue>(Extension<T, TValue> extension);

        RepeatedField<TValue> GetExtension<TValue>(RepeatedExtension<T, TValue> extension);

        RepeatedField<TValue> GetOrInitializeExtension<TValue>(RepeatedExtension<T, TValue> extension);

        void SetExtension<TValue>(Extension<T, TValue> extension, TValue value);

        bool HasExtension<TValue>(Extension<T, TValue> extension);

        void ClearExtension<TValue>(Extension<T, TValue> extension);

        void ClearExtension<TValue>(RepeatedExtension<T, TValue> extension);
    }

    internal interface IExtensionValue : IEquatable<IExtensionValue>, IDeepCloneable<IExtensionValue>
    {
        void MergeFrom(ref ParseContext ctx);

        void MergeFrom(IExtensionValue value);

        void WriteTo(ref WriteContext ctx);

        int CalculateSize();

        bool IsInitialized();

        object GetValue();
    }

    public interface IMessage
    {
        void MergeFrom(CodedInputStream input);

        void WriteTo(CodedOutputStream output);

        int CalculateSize();

        MessageDescriptor Descriptor { get; }
    }

    /// <summary>
    /// The constraint T : IMessage&lt;T&gt; makes T the implementing message type, so MergeFrom
    /// takes and Clone returns that concrete type.
    /// </summary>
    public interface IMessage<T> : IMessage, IEquatable<T>, IDeepCloneable<T> where T : IMessage<T>
    {
        void MergeFrom(T message);
    }

    /// <summary>
    /// ctx is passed by ref so each read advances the caller's context rather than a copy.
    /// </summary>
    internal delegate TValue ValueReader<out TValue>(ref ParseContext ctx);

    internal delegate void ValueWriter<T>(ref WriteContext ctx, T value);
}
