/*
 * A protobuf message contract that also carries extension fields, keyed by typed Extension or
 * RepeatedExtension descriptors bound to the message type T.
 */
using System;
using Google.Protobuf.Collections;

namespace Google.Protobuf
{
    /// <summary>
    /// Because T is constrained to itself, an extension descriptor can apply only to the message
    /// type it was declared for.
    /// </summary>
    public interface IExtendableMessage<T> : IMessage<T>, IMessage, IEquatable<T>, IDeepCloneable<T> where T: IExtendableMessage<T>
    {
        TValue GetExtension<TValue>(Extension<T, TValue> extension);
        RepeatedField<TValue> GetExtension<TValue>(RepeatedExtension<T, TValue> extension);
        RepeatedField<TValue> GetOrInitializeExtension<TValue>(RepeatedExtension<T, TValue> extension);
        void SetExtension<TValue>(Extension<T, TValue> extension, TValue value);
        bool HasExtension<TValue>(Extension<T, TValue> extension);
        void ClearExtension<TValue>(Extension<T, TValue> extension);
        void ClearExtension<TValue>(RepeatedExtension<T, TValue> extension);
    }
}
