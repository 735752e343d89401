/*
 * Builds the transaction name for an Azure Functions invocation from the function instance passed
 * as the intercepted method's first argument. It finds the IFunctionInstance interface in the
 * instance's type hierarchy, reads FunctionDescriptor through that interface, then reads LogName
 * from the descriptor. The getter delegates are created through InitOnceGetterDelegate and cached
 * in static fields shared by every call. A missing interface or any exception yields an empty name
 * instead of an error.
 */
using System;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel;
using AlviRel.Log;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.Injection;
using System.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities;

namespace AlviRel.Agent.Interceptors.AzureFunctions
{
    class AzureFunctionsNamingScheme : INamingScheme
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AzureFunctionsNamingScheme");
        public static readonly RuntimeType IFunctionInstance = new RuntimeType("Microsoft.Azure.WebJobs.Host.Executors.IFunctionInstance");
        private static readonly String[] FunctionDescriptorPath = new String[] { "FunctionDescriptor" };
        private const string MethodName = "LogName";
        /// <summary>
        /// Static caches filled through InitOnceGetterDelegate and reused by all instances and
        /// calls.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getFunctionDescriptor;
        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _getFunctionShortName;


        public string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
        {
            MethodExecutionEnvironment env = ((BasicMatchPointPayload)matchPointPayload).getMethodEnv();

            String givenName = String.Empty;
            try
            {
                // An empty parameter array or a null first argument makes the lookup fail, and the
                // exception is caught below, so the result is the empty name.
                var actionInstance = env.getParamValues()[0];
                var actionInstanceType = IFunctionInstance.FindInObjectTypeHierarchy(actionInstance);
                if (actionInstanceType == null)
                {
                    Log.Debug("IFunctionInstance interface type cannot be found from function instance object");
                    return givenName;
                }
                DynamicMethodUtils.InitOnceGetterDelegate(ref _getFunctionDescriptor, actionInstanceType, FunctionDescriptorPath, bindingAttr: BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                var functionDescriptor = _getFunctionDescriptor.Call(actionInstance);
                // The LogName getter is bound against the descriptor object itself, because its
                // concrete type is only known at run time.
                DynamicMethodUtils.InitOnceGetterDelegate(ref _getFunctionShortName, functionDescriptor, MethodName, false, bindingAttr: BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                givenName = _getFunctionShortName.Call(functionDescriptor);

                Log.Debug($"Azure function entry point is detected with name [{givenName}]");
            }
            catch (Exception e)
            {
                // Failures are logged only at debug level, so naming never breaks the intercepted
                // call, and the caller receives String.Empty.
                Log.Debug(e, "Exception while creating transaction name for azure function, exception");
            }
            return givenName;
        }
    }
}
