using System.Linq;

namespace AlviRel.Agent.Interceptors
{
    //Interceptor for the WCF Entry Exit point
    //This interceptor starts transactions from the WCF framework using the syncronous paradigm
    //supported by WCF.
    //The methods targeted are the methods invoked on a class that is a sub-type of an IServiceContract
    internal class WCFEntryInterceptor : AWCFEntryInterceptor, IInterceptor
    {
        public new const string Name = "WCF Entry";

        public override string getName() => Name;

        public override string getDescription() => "WCF Entry Interceptor";

        /// <summary>
        /// Synchronous entry: the transaction starts and ends around the same call, so the state
        /// flows straight from begin to end.
        /// </summary>
        public object MethodBegin(MethodExecutionEnv env)
        {
            return MethodBeginTracked(env);
        }

        /// <summary>
        /// State is passed through unchanged; the tracked base handles an untracked call.
        /// </summary>
        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            MethodEndTracked(state, env);
        }
    }
}
