/*
 * Hands out BTDataLifecycleManager objects under both the dagger Factory and IServiceProvider
 * contracts, and needs no injected dependencies.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
    public sealed class BTDataLifecycleManager_Factory : dagger.@internal.Factory<BTDataLifecycleManager>,
        AlviRel.Common.IServiceProvider<BTDataLifecycleManager>
    {
        #region Constructors
        public BTDataLifecycleManager_Factory()
            : base()
        {
        }

        #endregion

        #region Methods
        public BTDataLifecycleManager Get()
        {
            // Each call constructs a new instance, and nothing is cached.
            return new BTDataLifecycleManager();
        }
        public static dagger.@internal.Factory<BTDataLifecycleManager> create()
        {
            // Returns a fresh factory, typed as the dagger interface.
            return new BTDataLifecycleManager_Factory();
        }

        #endregion
    }
}
