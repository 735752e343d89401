/*
 * Generic wrapper returning Marshal.SizeOf for the type argument T.
 */
using System.Runtime.CompilerServices;

namespace System.Runtime.InteropServices
{
    internal static class MarshalExtensions
    {
        public static int SizeOf<T>()
        {
            return Marshal.SizeOf(typeof(T));
        }
    }
}
