/*
 * Creates a backend resolver reflectively by invoking the first public, declared instance
 * constructor of the given type with the exit point delegate as its only argument. A type with no
 * such constructor throws IndexOutOfRangeException.
 */
using com.alvirel.ee.util.reflect;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.generic
{
    using ReflectionUtilityCommon = ReflectionUtilityCommon;

    public class AGenericExitPointDelegateHelper
    {
        public static AGenericExitTypeBackendResolver getExitTypeBackendBackendResolver(System.Type backendResolverClazz, AGenericExitPointDelegate exitPointDelegate)
        {
            return (AGenericExitTypeBackendResolver)backendResolverClazz.GetConstructors(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)[0].Invoke(new object[] { exitPointDelegate});
        }
    }
}
