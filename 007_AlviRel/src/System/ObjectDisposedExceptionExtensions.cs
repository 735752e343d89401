/*
 * Throws ObjectDisposedException when condition is true, naming the instance's or the given type's
 * full name, or null if absent; DoesNotReturnIf(true) lets flow analysis assume the condition was
 * false afterward.
 */
using System.Diagnostics.CodeAnalysis;

namespace System
{
    internal static class ObjectDisposedExceptionExtensions
    {
        public static void ThrowIf([DoesNotReturnIf(true)] bool condition, object instance)
        {
            if (condition)
            {
                throw new ObjectDisposedException(instance == null ? null : instance.GetType().FullName);
            }
        }

        public static void ThrowIf([DoesNotReturnIf(true)] bool condition, Type type)
        {
            if (condition)
            {
                throw new ObjectDisposedException(type == null ? null : type.FullName);
            }
        }
    }
}
