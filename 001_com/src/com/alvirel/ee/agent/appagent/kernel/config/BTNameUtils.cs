/*
 * Caps business transaction names at BT_NAME_MAX_LEN characters, debug-logging each name and
 * whether it was cut.
 */
using AlviRel.Log;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.kernel.config
{
    public class BTNameUtils
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.BTNameUtils");
        public const int BT_NAME_MAX_LEN = 200;

        public static string trimBusinessTransactionName(string name)
        {
            // The check is at 200 or more, so a name of exactly 200 characters is also passed to
            // cropString; null passes through unchanged.
            bool doTrim = ((name != null) && (name.Length >= BT_NAME_MAX_LEN));

            if (logger.IsDebugEnabled)
            {
                if (doTrim)
                {
                    // The logged value is the full name, before any trimming.
                    logger.Debug($"Adding BT Name (Trimmed due to length limit) - {name}");
                }
                else
                {
                    logger.Debug($"Adding BT Name - {name}");
                }
            }

            return (doTrim ? StringOperations.cropString(name, BT_NAME_MAX_LEN) : name);
        }
    }
}
