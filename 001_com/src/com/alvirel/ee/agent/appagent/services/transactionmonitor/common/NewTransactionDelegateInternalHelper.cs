/*
 * Gives out the class-method entry-point interceptor as a new POCOInterceptor on every call, so
 * callers never share one instance.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    using POCOInterceptor = AlviRel.Agent.Interceptors.POCOInterceptor;

    public class NewTransactionDelegateInternalHelper
    {
        internal static ITransactionEntryPointInterceptor getClassMethodInterceptor()
        {
            return new POCOInterceptor();
        }
    }
}
