/*
 * Provides TranslationPlaceHolder objects through the dagger Factory and IServiceProvider
 * contracts; the class takes no constructor arguments and keeps no state.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
    public sealed class EntryPointDelegateContainer_Factory : dagger.@internal.Factory<TranslationPlaceHolder>,
        AlviRel.Common.IServiceProvider<TranslationPlaceHolder>
    {
        #region Constructors
        public EntryPointDelegateContainer_Factory()
            : base()
        {
        }

        #endregion

        #region Methods
        public TranslationPlaceHolder Get()
        {
            // A new placeholder is built on every call, so results are never shared between
            // callers.
            return new TranslationPlaceHolder();
        }
        public static dagger.@internal.Factory<TranslationPlaceHolder> create()
        {
            return new EntryPointDelegateContainer_Factory();
        }

        #endregion
    }
}
