/*
 * Declares the AsyncMethodBuilderAttribute type, which the C# compiler looks up by name for custom
 * async return types, and static guard helpers that throw standard argument and disposal
 * exceptions. The helpers are plain static methods, not extension methods, so callers name the
 * class. Their paramName parameters are filled by the compiler with the caller's argument text
 * through CallerArgumentExpression.
 */
using static System.Diagnostics.Debug;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The compiler reads BuilderType to find the builder for a type or method marked with this
    /// attribute; Inherited = false keeps it off derived types.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method |
        AttributeTargets.Interface | AttributeTargets.Delegate,
    Inherited = false)]
    internal sealed class AsyncMethodBuilderAttribute : Attribute
    {
        public AsyncMethodBuilderAttribute(Type builderType)
        {
            BuilderType = builderType;
        }

        public Type BuilderType { get; }
    }
}

namespace System
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;

    static class ArgumentNullExceptionExtensions
    {
        /// <summary>
        /// ThrowIfNull(config) throws with paramName config; NotNull lets nullable analysis treat
        /// the argument as non-null once the call returns.
        /// </summary>
        public static void ThrowIfNull(
            [NotNull] object argument,
            [CallerArgumentExpression("argument")] string? paramName = null)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }

        /// <summary>
        /// Pointer overload; it needs an unsafe context and is marked not CLS-compliant because
        /// pointer types are not.
        /// </summary>
        [CLSCompliant(false)]
        public static unsafe void ThrowIfNull(
            [NotNull] void* argument,
            [CallerArgumentExpression("argument")] string? paramName = null)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }
    }

    static class ArgumentExceptionGuardExtensions
    {
        /// <summary>
        /// Null gives ArgumentNullException and an empty string gives ArgumentException; whitespace
        /// alone passes.
        /// </summary>
        public static void ThrowIfNullOrEmpty(
            [NotNull] string? argument,
            [CallerArgumentExpression("argument")] string? paramName = null)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(paramName);
            }

            if (argument.Length == 0)
            {
                ThrowEmptyString(paramName);
            }
        }

        public static void ThrowIfNullOrWhiteSpace(
            [NotNull] string? argument,
            [CallerArgumentExpression("argument")] string? paramName = null)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(paramName);
            }

            // Returns at the first non-whitespace character, so " a" passes at index 1, while "  "
            // and "" both reach the throw.
            for (var i = 0; i < argument.Length; i++)
            {
                if (!char.IsWhiteSpace(argument[i]))
                {
                    return;
                }
            }

            ThrowEmptyOrWhiteSpaceString(paramName);
        }

        private static void ThrowEmptyString(string? paramName)
        {
            throw new ArgumentException("The value cannot be an empty string.", paramName);
        }

        private static void ThrowEmptyOrWhiteSpaceString(string? paramName)
        {
            throw new ArgumentException("The value cannot be an empty string or composed entirely of whitespace.", paramName);
        }
    }

    static class ObjectDisposedExceptionExtensions
    {
        /// <summary>
        /// DoesNotReturnIf(true) tells flow analysis that code after the call only runs when
        /// condition was false. The exception carries the full type name of the instance, or no
        /// name for null.
        /// </summary>
        public static void ThrowIf([DoesNotReturnIf(true)] bool condition, object instance)
        {
            if (condition)
            {
                throw new ObjectDisposedException(instance?.GetType().FullName);
            }
        }

        public static void ThrowIf([DoesNotReturnIf(true)] bool condition, Type type)
        {
            if (condition)
            {
                throw new ObjectDisposedException(type?.FullName);
            }
        }
    }

    static class ArgumentOutOfRangeExceptionExtensions
    {
        /// <summary>
        /// Each check throws ArgumentOutOfRangeException carrying the offending value; the two
        /// equality checks use the type's default equality comparer.
        /// </summary>
        public static void ThrowIfEqual<T>(
            T value,
            T other,
            [CallerArgumentExpression("value")] string? paramName = null)
        {
            if (EqualityComparer<T>.Default.Equals(value, other))
            {
                Throw(paramName, value);
            }
        }

        public static void ThrowIfNotEqual<T>(
            T value,
            T other,
            [CallerArgumentExpression("value")] string? paramName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(value, other))
            {
                Throw(paramName, value);
            }
        }

        /// <summary>
        /// The ordered checks use value.CompareTo(other): ThrowIfGreaterThan(5, 3) throws because
        /// 5.CompareTo(3) is positive, while ThrowIfGreaterThan(3, 3) returns.
        /// </summary>
        public static void ThrowIfGreaterThan<T>(
            T value,
            T other,
            [CallerArgumentExpression("value")] string? paramName = null)
            where T : IComparable<T>
        {
            if (value.CompareTo(other) > 0)
            {
                Throw(paramName, value);
            }
        }

        public static void ThrowIfGreaterThanOrEqual<T>(
            T value,
            T other,
            [CallerArgumentExpression("value")] string? paramName = null)
            where T : IComparable<T>
        {
            if (value.CompareTo(other) >= 0)
            {
                Throw(paramName, value);
            }
        }

        public static void ThrowIfLessThan<T>(
            T value,
            T other,
            [CallerArgumentExpression("value")] string? paramName = null)
            where T : IComparable<T>
        {
            if (value.CompareTo(other) < 0)
            {
                Throw(paramName, value);
            }
        }

        public static void ThrowIfLessThanOrEqual<T>(
            T value,
            T other,
            [CallerArgumentExpression("value")] string? paramName = null)
            where T : IComparable<T>
        {
            if (value.CompareTo(other) <= 0)
            {
                Throw(paramName, value);
            }
        }

        /// <summary>
        /// Passes the value as the exception's actual value and no message of its own.
        /// </summary>
        private static void Throw<T>(string? paramName, T value) =>
            throw new ArgumentOutOfRangeException(paramName, value, message: null);
    }
}
