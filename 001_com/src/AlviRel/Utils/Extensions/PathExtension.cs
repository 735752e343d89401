/*
 * Replaces each character from Path.GetInvalidPathChars with an underscore; null or empty input
 * returns an empty string, never null.
 */
using System;
using System.Runtime.CompilerServices;

namespace AlviRel.Utils.Extensions
{
    internal static class PathExtension
    {
        public static string ReplaceInvalidPathChars(string path)
        {
            if (string.IsNullOrEmpty(path)) return string.Empty;
            char[] invalidPathChars = System.IO.Path.GetInvalidPathChars();
            foreach (char invalidPathChar in invalidPathChars)
                path = path.Replace(invalidPathChar, '_');
            return path;
        }
    }
}
