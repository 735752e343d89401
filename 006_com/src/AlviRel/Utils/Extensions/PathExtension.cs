using System.IO;

namespace AlviRel.Utils.Extensions
{
    internal static class PathExtension
    {
        /// <summary>
        /// Replace any invalid chars with underscore to avoid Path.GetFullPath() exception
        /// </summary>
        /// <returns>sanitized path also replace control unicode chars</returns>
        public static string ReplaceInvalidPathChars(string path)
        {
            // Null and empty both return the empty string, never null.
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            // Each invalid character becomes '_' one for one, so the length is unchanged;
            // directory separators are not in this set and stay.
            char[] invalidPathChars = Path.GetInvalidPathChars();
            for (int idx = 0; idx < invalidPathChars.Length; ++idx)
            {
                path = path.Replace(invalidPathChars[idx], '_');
            }
            return path;
        }
    }
}
