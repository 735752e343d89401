/*
 * Does nothing when the intercepted method begins. When the method ends, it removes the
 * "AlviRel.Agent.MSCORLIb" entry from the second argument if that argument is a string-keyed
 * dictionary that contains the key.
 */
namespace AlviRel.Agent.Interceptors;

using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using AlviRel.Agent;

    class AmplaPatchInterceptor : IInterceptor {

        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.tm.AmplaPatchInterceptor");       
        public const string Name = "Ampla Patch";
        public string getName() => Name;

        public string getDescription() => "Ampla Patch Interceptor";

        public object MethodBegin(MethodExecutionEnv env) => null;

        public void MethodEnd(object state, MethodExecutionEnv env) {
            // A null argument array, fewer than two arguments, or an argument of any other type
            // skips the removal.
            if (env.ParameterValues != null && env.ParameterValues.Length >= 2) {
                if (env.ParameterValues[1] is IDictionary<string, object> dict && dict.ContainsKey("AlviRel.Agent.MSCORLIb")) {
                    dict.Remove("AlviRel.Agent.MSCORLIb");
                }
            }
        }
    }
