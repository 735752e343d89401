/*
 * Wraps another logger so that debug(string) messages are never dropped: they go to debug when the
 * wrapped logger has debug enabled, and to info otherwise.
 */
using System;

namespace com.alvirel.ee.agent.util.log4j
{
//JABBA-IGNORE-FILE
    public class ChattyLogger : ADLoggerWrapper
    {
        public ChattyLogger(IADLogger baseLogger)
            : base(baseLogger)
        {
        }

        public override void debug(String msg)
        {
            if (baseLogger.isDebugEnabled())
            {
                baseLogger.debug((object)msg);
            }
            else
            {
                baseLogger.info((object)msg);
            }
        }


        /// <summary>
        /// Always true, so callers that check the level first still call debug and get the info
        /// fallback.
        /// </summary>
        public override bool isDebugEnabled()
        {
            return true;
        }
    }
}
