/*
 * Validators for optional text fields: an empty string passes, and any other value must parse as
 * an unsigned integer or form a single hostname label.
 */
using System;

namespace AlviRel.Nuget.Galvovo
{
    static class Utils
    {
        public static bool IsUintOrEmpty(string str)
        {
            uint temp;
            return (str == string.Empty || uint.TryParse(str, out temp));
        }
        public static bool IsUrlSafeOrEmpty(string str)
        {
            Uri.CheckHostName(str);
            // Hyphens and underscores are removed first, so "my-app_1" is checked as "myapp1" and
            // passes, while "a.b" fails on its dot.
            str = str.Replace("-", "");
            str = str.Replace("_", "");
            if (str != string.Empty)
            {
                if (str.Contains(".") || Uri.CheckHostName(str) == UriHostNameType.Unknown)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
