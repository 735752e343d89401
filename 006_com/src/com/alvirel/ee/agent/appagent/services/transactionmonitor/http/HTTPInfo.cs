/*
 * Holds the request URI in a per-thread slot, so each thread reads back only what it set itself;
 * cleanup removes the calling thread's value.
 */
using com.alvirel.ee.agent.util;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http
{
    public class HTTPInfo
    {
        private static ClearableThreadLocal<string> URI = new ClearableThreadLocal<string>();
        public static void setRequestURI(string uri)
        {
            URI.set(uri);
        }

        public static string getRequestURI()
        {
            return URI.get();
        }

        public static void cleanup()
        {
            URI.remove();

        }

    }
}
