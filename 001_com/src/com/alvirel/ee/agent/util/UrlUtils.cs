using System.Text;

namespace com.alvirel.ee.agent.util
{
    /// <summary>
    /// URL encoding as Java's URLEncoder with UTF-8: letters, digits and ".-*_" stay, a space
    /// becomes '+', every other byte becomes %XX.
    /// </summary>
    public static class UrlUtils
    {
        public static string urlEncodeUtf8(string value)
        {
            if (value == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (byte b in Encoding.UTF8.GetBytes(value))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '.' || c == '-' || c == '*' || c == '_')
                {
                    sb.Append(c);
                }
                else if (c == ' ')
                {
                    sb.Append('+');
                }
                else
                {
                    sb.Append('%').Append(b.ToString("X2"));
                }
            }
            return sb.ToString();
        }
    }
}
