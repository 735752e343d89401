/*
 * Supplies AsyncLocalStorageManager to the injection graph. It takes no dependencies and keeps no
 * state, so each Get call returns a newly constructed AsyncLocalStorageManager.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class AsyncLocalStorageManager_Factory : dagger.@internal.Factory<AsyncLocalStorageManager>, AlviRel.Common.IServiceProvider<AsyncLocalStorageManager>
    {
        public AsyncLocalStorageManager_Factory()
        {
        }

        public AsyncLocalStorageManager Get()
        {
            return new AsyncLocalStorageManager();
        }

        public static dagger.@internal.Factory<AsyncLocalStorageManager> create()
        {
            return new AsyncLocalStorageManager_Factory();
        }
    }
}
