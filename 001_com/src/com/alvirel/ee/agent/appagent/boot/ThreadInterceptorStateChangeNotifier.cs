/*
 * Provides one shared notifier object that is created lazily on the first getInstance call and
 * kept in a volatile static field. Its two setters take per-thread interceptor and transaction
 * flags, but their bodies are empty, so calls have no effect.
 */
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.boot
{
    public class ThreadInterceptorStateChangeNotifier
    {
        private static volatile ThreadInterceptorStateChangeNotifier instance = null;

        public static ThreadInterceptorStateChangeNotifier getInstance()
        {
            return getInstanceSync();
        }

        private static ThreadInterceptorStateChangeNotifier getInstanceSync()
        {
            // The ?? assignment builds the instance only while the field is still null, and later
            // calls return the stored object.
            return instance ?? (instance = new ThreadInterceptorStateChangeNotifier());
        }

        private ThreadInterceptorStateChangeNotifier()
        {
        }

        [JavaNotImplemented]
        public void setInterceptorRunningOnThread(bool isRunningInterceptor)
        {
        }

        [JavaNotImplemented]
        public void setTransactionStateForThread(bool tranRunningOnThread)
        {
        }
    }
}
