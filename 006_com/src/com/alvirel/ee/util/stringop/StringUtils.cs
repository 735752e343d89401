/*
 * These methods only forward to StringOperations and StringOperationsHelper, so their handling of
 * null and invalid input is decided there. isEmpty duplicates StringUtil.isEmpty.
 */
using System.Text;

namespace com.alvirel.ee.util.stringop
{
    internal class StringUtils
    {
        public static bool isEmpty(string s)
        {
            return StringOperations.isEmpty(s);
        }

        public static bool isNotEmpty(string s)
        {
            return StringOperations.isNotEmpty(s);
        }

        public static void setLength(StringBuilder sb, int length)
        {
            StringOperationsHelper.setLength(sb, length);
        }

        public static bool getBoolean(string s, bool defaultValue)
        {
            return StringOperations.safeParseBoolean(s, defaultValue);
        }
    }
}
