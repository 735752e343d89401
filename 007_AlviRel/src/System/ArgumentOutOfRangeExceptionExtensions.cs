/*
 * Range guards that throw ArgumentOutOfRangeException carrying the parameter name from the
 * caller's expression and the offending value. Equality checks use EqualityComparer<T>.Default;
 * the ordered checks use the sign of value.CompareTo(other).
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace System
{
    internal static class ArgumentOutOfRangeExceptionExtensions
    {
        public static void ThrowIfEqual<T>(T value, T other, [CallerArgumentExpression("value")] string paramName = null)
        {
            if (EqualityComparer<T>.Default.Equals(value, other))
            {
                Throw(paramName, value);
            }
        }

        public static void ThrowIfNotEqual<T>(T value, T other, [CallerArgumentExpression("value")] string paramName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(value, other))
            {
                Throw(paramName, value);
            }
        }

        /// <summary>
        /// Throws only when value is strictly greater: ThrowIfGreaterThan(5, 3) throws,
        /// ThrowIfGreaterThan(3, 3) does not.
        /// </summary>
        public static void ThrowIfGreaterThan<T>(T value, T other, [CallerArgumentExpression("value")] string paramName = null) where T : IComparable<T>
        {
            if (value.CompareTo(other) > 0)
            {
                Throw(paramName, value);
            }
        }

        /// <summary>
        /// Unlike ThrowIfGreaterThan, equality also throws, so (3, 3) fails here.
        /// </summary>
        public static void ThrowIfGreaterThanOrEqual<T>(T value, T other, [CallerArgumentExpression("value")] string paramName = null) where T : IComparable<T>
        {
            if (value.CompareTo(other) >= 0)
            {
                Throw(paramName, value);
            }
        }

        public static void ThrowIfLessThan<T>(T value, T other, [CallerArgumentExpression("value")] string paramName = null) where T : IComparable<T>
        {
            if (value.CompareTo(other) < 0)
            {
                Throw(paramName, value);
            }
        }

        /// <summary>
        /// Throws for a value equal to or below other, so (3, 3) and (2, 3) both throw.
        /// </summary>
        public static void ThrowIfLessThanOrEqual<T>(T value, T other, [CallerArgumentExpression("value")] string paramName = null) where T : IComparable<T>
        {
            if (value.CompareTo(other) <= 0)
            {
                Throw(paramName, value);
            }
        }

        /// <summary>
        /// A null message lets the exception use its default text alongside paramName and the
        /// actual value.
        /// </summary>
        private static void Throw<T>(string paramName, T value)
        {
            throw new ArgumentOutOfRangeException(paramName, value, null);
        }
    }
}
