/*
 * Holds the custom external call exit interceptor supplied at construction and returns that same
 * object on each request; CustomExternalCallDelegate reaches it through a dagger.Lazy and calls
 * its begin and end methods.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.custom.api;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
    public class ApiCustomExitInterceptorsHolder
    {
        private CustomExternalCallExitInterceptor externalCallInterceptor;

        public ApiCustomExitInterceptorsHolder(CustomExternalCallExitInterceptor externalCallExitInterceptor)
        {
            this.externalCallInterceptor = externalCallExitInterceptor;
        }

        public CustomExternalCallExitInterceptor getExternalCallInterceptor()
        {
            return this.externalCallInterceptor;
        }
    }
}
