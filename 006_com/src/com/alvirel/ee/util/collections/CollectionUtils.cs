/*
 * Writes each element of a collection to an ILogger as its own log call at a chosen level, cutting
 * long element text down to a maximum length. The generic and non-generic overloads have the same
 * body.
 */
using System.Collections;
using System.Collections.Generic;
using AlviRel.Log;

namespace com.alvirel.ee.util.collections
{
    internal class CollectionUtils
    {
        public enum LogType
        {
            DEBUG,
            INFO,
            WARN,
            ERROR
        }

        /// <summary>
        /// Each element's ToString is shortened to maxElementLength characters plus "..." when
        /// longer. Example: limit 5 turns "abcdefgh" into "abcde...". A limit of 0 or less means no
        /// shortening; a null logType still walks and formats every element but logs nothing.
        /// </summary>
        public static void logElements(IEnumerable collection, ILogger logger, LogType? logType, int maxElementLength)
        {
            foreach (object o in collection)
            {
                string row = o.ToString();
                if (maxElementLength > 0 && row.Length > maxElementLength)
                {
                    row = row.Substring(0, maxElementLength) + "...";
                }

                if (logType != null)
                {
                    switch (logType)
                    {
                        case LogType.DEBUG: logger.Debug(row); break;
                        case LogType.INFO: logger.Info(row); break;
                        case LogType.WARN: logger.Warn(row); break;
                        case LogType.ERROR: logger.Error(row); break;
                    }
                }
            }
        }


        public static void logElements<T>(ICollection<T> collection, ILogger logger, LogType? logType, int maxElementLength)
        {
            foreach (T t in collection)
            {
                string row = t.ToString();
                if (maxElementLength > 0 && row.Length > maxElementLength)
                {
                    row = row.Substring(0, maxElementLength) + "...";
                }

                if (logType != null)
                {
                    switch (logType)
                    {
                        case LogType.DEBUG: logger.Debug(row); break;
                        case LogType.INFO: logger.Info(row); break;
                        case LogType.WARN: logger.Warn(row); break;
                        case LogType.ERROR: logger.Error(row); break;
                    }
                }
            }
        }
    }
}
