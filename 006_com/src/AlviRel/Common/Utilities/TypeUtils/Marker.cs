using System;
using System.Collections.Concurrent;

namespace AlviRel.Common.Utilities.TypeUtils
{
    /// <summary>
    /// Indicates a <typeparamref name="TMarker"/>.
    /// </summary>
    /// <typeparam name="TMarker">The <see cref="Type"/> that identifies this marker</typeparam>
    /// <typeparam name="TOwner">The <see cref="Type"/> that created this marker instance</typeparam>
    public struct Marker<TMarker, TOwner>
    {
        public TOwner Value { get; }

        public Marker(TOwner owner)
        {
            Value = owner;
        }
    }

    /// <summary>
    /// Indicates a <typeparamref name="TMarker"/>.
    /// </summary>
    /// <typeparam name="TMarker">The <see cref="Type"/> that identifies this marker</typeparam>
    public struct Marker<TMarker>
    {
        /// <summary>
        /// Holds the value as an object, so a value type placed here is boxed.
        /// </summary>
        public object Value { get; }

        public Marker(object value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// Compiler-directed inference of generic type parameters representing marker values.
    /// </summary>
    static class Marker
    {
        /// <summary>
        /// Only TMarker has to be written at the call site; TOwner is inferred from the argument.
        /// </summary>
        public static Marker<TMarker, TOwner> Mark<TMarker, TOwner>(TOwner value) => new Marker<TMarker, TOwner>(value);

        public static Marker<TMarker> Mark<TMarker>(object value) => new Marker<TMarker>(value);
    }
}
