using System;
namespace com.alvirel.ee.util.uuid
{
    class UUIDUtils
    {
        /// <summary>
        /// Lowercase hyphenated form, e.g. "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx".
        /// </summary>
        public static string getRandomUUID()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// given string returns the normalized UUID string
        /// </summary>
        /// <param name="value">UUID string containing lower case Hex letters</param>
        /// <returns>string representation of the UUID value</returns>
        public static string fromString(String value)
        {
            // Throws when the text is not a valid GUID.
            return new Guid(value).ToString();
        }
    }
}
