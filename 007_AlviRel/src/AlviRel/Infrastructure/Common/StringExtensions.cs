using System;
using System.Text.RegularExpressions;

namespace AlviRel.Infrastructure.Common
{
    /// <summary>
    /// This class has all string extension methods.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// This method removes all characters other than letters, digits and spaces in the given string.
        /// </summary>
        /// <param name="input">The string to be operated on.</param>
        public static string RemoveSpecialCharacters(string input)
        {
            // Keeps only ASCII letters, digits and spaces, with IgnoreCase covering A-Z. The
            // second alternative also drops an "s" that directly follows a quote in the input. For
            // example, "Bob's pool!" gives "Bob pool", and "é" is removed. Only the outer spaces
            // are trimmed. Null input throws ArgumentNullException.
            var notNumberAndLetterandOrSpaceCharactersRegex = new Regex(@"(?:[^a-z0-9 ]|(?<=['""])s)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
            return notNumberAndLetterandOrSpaceCharactersRegex.Replace(input, string.Empty).Trim();
        }

        ///<summary>
        /// This method removes all the non-numeric character occurences in the given string.
        /// </summary>
        /// <param name="input">The string to be operated on.</param>
        public static string RemoveAllNumberCharacters(string input)
        {
            // Keeps only the digits 0-9. For example, "port 8090\r\n" gives "8090", and "abc"
            // gives an empty string. Null input throws ArgumentNullException.
            var allNumbers = new Regex(@"(?:[^0-9]|(?<=['""])s)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
            return allNumbers.Replace(input, string.Empty).Trim();
        }

        ///<summary>
        /// This method removes all the new line character occurences in the given string.
        /// </summary>
        /// <param name="input">The string to be operated on.</param>
        public static string RemoveNewLineCharacters(string input)
        {
            // Removes CR and LF anywhere in the string, then trims outer whitespace. For example,
            // "a\r\nb " gives "ab".
            return input.Replace("\r", string.Empty).Replace("\n", string.Empty).Trim();
        }
    }
}
