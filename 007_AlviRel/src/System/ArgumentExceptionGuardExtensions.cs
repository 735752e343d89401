/*
 * Guard helpers that throw ArgumentNullException for a null string and ArgumentException for an
 * empty one or, in the second method, one made only of whitespace. CallerArgumentExpression fills
 * paramName with the caller's argument text, and [NotNull] tells nullable analysis the argument is
 * non-null after a normal return.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace System
{
    internal static class ArgumentExceptionGuardExtensions
    {
        public static void ThrowIfNullOrEmpty([NotNull] string argument, [CallerArgumentExpression("argument")] string paramName = null)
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

        public static void ThrowIfNullOrWhiteSpace([NotNull] string argument, [CallerArgumentExpression("argument")] string paramName = null)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(paramName);
            }
            // Returns at the first non-whitespace character, so " a" passes at index 1 while ""
            // and "  " reach the throw below.
            for (int i = 0; i < argument.Length; i++)
            {
                if (!char.IsWhiteSpace(argument[i]))
                {
                    return;
                }
            }
            ThrowEmptyOrWhiteSpaceString(paramName);
        }

        private static void ThrowEmptyString(string paramName)
        {
            throw new ArgumentException("The value cannot be an empty string.", paramName);
        }

        private static void ThrowEmptyOrWhiteSpaceString(string paramName)
        {
            throw new ArgumentException("The value cannot be an empty string or composed entirely of whitespace.", paramName);
        }
    }
}
