/*
 * Null guards that throw ArgumentNullException naming the caller's argument expression, with one
 * overload for object references and one for unmanaged pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace System
{
    internal static class ArgumentNullExceptionExtensions
    {
        public static void ThrowIfNull([NotNull] object argument, [CallerArgumentExpression("argument")] string paramName = null)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }

        /// <summary>
        /// Pointer types are not CLS-compliant, so this overload is marked non-compliant.
        /// </summary>
        [CLSCompliant(false)]
        public unsafe static void ThrowIfNull([NotNull] void* argument, [CallerArgumentExpression("argument")] string paramName = null)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }
    }
}
