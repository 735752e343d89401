/*
 * Serves TranslationPlaceHolder objects through the dagger Factory and IServiceProvider contracts,
 * and carries no state between calls.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
    public sealed class ExitPointDelegateContainer_Factory : dagger.@internal.Factory<TranslationPlaceHolder>,
        AlviRel.Common.IServiceProvider<TranslationPlaceHolder>
    {
        #region Constructors
        public ExitPointDelegateContainer_Factory()
            : base()
        {
        }

        #endregion

        #region Methods
        public TranslationPlaceHolder Get()
        {
            // Every call builds a separate placeholder instance.
            return new TranslationPlaceHolder();
        }
        public static dagger.@internal.Factory<TranslationPlaceHolder> create()
        {
            // Creates a new factory each time, exposed as the dagger interface.
            return new ExitPointDelegateContainer_Factory();
        }

        #endregion
    }
}
