/*
 * Groups ignore entries into IgnoreExceptionConfig objects keyed by the text before the first
 * colon of each class name string, pairing name i with pattern i. Entries that share a key feed
 * the same config through repeated update calls, so their paths share one cause tree. Any entry
 * whose update reports the wildcard sets allExceptionsWildCard, which then stays set.
 */
using System;

using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    /// <summary> 
    ///     Holds the ignore exception configurations, keyed by the first exception class name of each entry.
    /// </summary>
    public class IgnoreExceptionsConfiguration
    {
        /// <summary>
        /// Read through allExceptionsWildcardPresent; nothing here ever resets it once set.
        /// </summary>
        internal bool allExceptionsWildCard = false;
        internal com.alvirel.ee.util.csspecific.collections.nv<string, IgnoreExceptionConfig> ignoreConfigMap =
                             new com.alvirel.ee.util.csspecific.collections.nv<string, IgnoreExceptionConfig>(1);

        public IgnoreExceptionsConfiguration(string[] ignoredExceptionClassNames,
                         StringMatch[] ignoredMsgPatterns)
        {
            // A null name array leaves the map empty and the flag false, whatever patterns are
            // given.
            if (ignoredExceptionClassNames == null)
            {
                return;
            }

            // An empty pattern array counts as no patterns. For example, three names with zero
            // patterns pass the length check, and each update call gets a null pattern.
            if (ignoredMsgPatterns != null && ignoredMsgPatterns.Length == 0)
            {
                ignoredMsgPatterns = null;
            }

            // Otherwise names and patterns pair by index, so their lengths must agree; two names
            // with three patterns throw ArgumentException.
            if (ignoredMsgPatterns != null && ignoredExceptionClassNames.Length != ignoredMsgPatterns.Length)
            {
                throw new System.ArgumentException("erm: " + ignoredExceptionClassNames.Length + " component.n is: " +
                                    ignoredMsgPatterns.Length + ".");
            }

            for (int i = 0; i < ignoredExceptionClassNames.Length; i++)
            {
                IgnoreExceptionConfig cfg = null;

                // A null name is written back into the caller's array as the wildcard, so that
                // entry builds a "*" config.
                if (ignoredExceptionClassNames[i] == null)
                {
                    ignoredExceptionClassNames[i] = IgnoreExceptionConfig.ALL_EXCEPTIONS_WILDCARD;
                }

                // The key is the text before the first colon: "A:B:C" gives "A", and a name with
                // no colon is its own key.
                int startIndex = ignoredExceptionClassNames[i].IndexOf(IgnoreExceptionConfig.COLON_DELIMITER);
                if (startIndex < 0)
                {
                    startIndex = ignoredExceptionClassNames[i].Length;
                }

                var classKey = ignoredExceptionClassNames[i].Substring(0, startIndex);
                var matchPattern = ignoredMsgPatterns != null ? ignoredMsgPatterns[i] : null;

                // Both branches call update the same way; only the new-config branch also stores
                // the config under classKey.
                cfg = (IgnoreExceptionConfig)ignoreConfigMap.e(classKey as string);
                if (cfg == null)
                {
                    cfg = new IgnoreExceptionConfig();
                    bool atLeastOneWild = cfg.update(ignoredExceptionClassNames[i], (StringMatch)matchPattern);
                    
                    if (atLeastOneWild)
                    {
                        this.allExceptionsWildCard = true;
                    }
                    
                    ignoreConfigMap.t(classKey as string, cfg as IgnoreExceptionConfig);
                }
                else
                {
                    bool atLeastOneWild = cfg.update(ignoredExceptionClassNames[i], (StringMatch)matchPattern);
                    
                    if (atLeastOneWild)
                    {
                        this.allExceptionsWildCard = true;
                    }
                }
            }
        }

        public virtual bool allExceptionsWildcardPresent()
        {
            return allExceptionsWildCard;
        }
    }
}
