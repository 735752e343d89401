/*
 * Rejects correlation headers longer than a process-wide limit. It warns only once per limit
 * setting, however many headers go over. The limit, the logged flag and the lock are all static.
 */
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class AsyncCorrelationHeaderLimiter
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.AsyncCorrelationHeaderLimiter");

        /// <summary>
        /// The default is 5 * 1024 = 5120. A 5120-character header passes and a 5121-character
        /// header fails.
        /// </summary>
        public static int maxSizeOfAsyncCorrelationHeader = 5 * 1024;

        private static bool loggedOverTheLimit = false;

        private static readonly object SyncRoot = new object();

        public static bool CheckLimit(string corrHeader)
        {
            return CheckLimit(corrHeader, maxSizeOfAsyncCorrelationHeader);
        }

        public static void SetNewLimit(int newLimit)
        {
            lock (SyncRoot)
            {
                Log.Info($"Maximum allowed size of correlation header set to (bytes) = {newLimit}");
                maxSizeOfAsyncCorrelationHeader = newLimit;
                // Clearing the flag means the first overrun after a limit change is logged again.
                loggedOverTheLimit = false;
            }
        }

        /// <summary>
        /// Compares the header's character count with maxSize. The header must be non-null. Both
        /// overloads share one once-only warning flag.
        /// </summary>
        public static bool CheckLimit(string corrHeader, int maxSize)
        {
            if (corrHeader.Length <= maxSize)
            {
                return true;
            }

            LogOnceOverTheLimit(corrHeader.Length, maxSize);
            return false;

        }


        private static void LogOnceOverTheLimit(int corrHeaderSize, int maxCorrHeaderSize)
        {
            // This check outside the lock avoids taking the lock on every oversized header once
            // the warning has been written.
            if (loggedOverTheLimit)
                return;

            lock (SyncRoot)
            {
                // The check is repeated under the lock so that when two threads race, only one of
                // them logs.
                if (loggedOverTheLimit)
                    return;

                loggedOverTheLimit = true;

                Log.Warn("This message will be logged only once. " +
                    "Maximum allowed correlation header size exceeded. Max size (bytes) = " + maxCorrHeaderSize +
                    ", genereated correlation header size (bytes) = " + corrHeaderSize +
                    ". This header won't be used for correlation. " +
                    "Support: you can adjust node property async-corr-header-max-size if application payload permits larger header.");
            }

        }

    }
}
