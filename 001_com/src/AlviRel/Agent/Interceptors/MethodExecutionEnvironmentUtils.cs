/*
 * Maps the entry-point MethodExecutionEnv, or loose call details, into a transaction-monitor
 * MethodExecutionEnvironment. A null parameter array is replaced with a shared empty one, so
 * consumers always get a non-null array.
 */
using AlviRel.Agent.Interceptors.Loggers.Serilog;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;

namespace AlviRel.Agent.Interceptors;

internal static class MethodExecutionEnvironmentUtils
{
    /// <summary>
    /// One zero-length array is reused for every null parameter list. It has no elements to
    /// overwrite, so sharing it between callers is harmless.
    /// </summary>
    private static object[] EMPTY_PARAMS = new object[0];

    public static MethodExecutionEnvironment Convert(this MethodExecutionEnv env)
    {
        MethodExecutionEnvironment result = new MethodExecutionEnvironment(env.This, env.DeclaringType, env.MethodName, ConvertParameters(env.ParameterValues));
        if (env.Returnvalue != null)
        {
            result.setReturnValue(env.Returnvalue);
        }

        if (env.Exception != null)
        {
            // Only System.Exception instances are copied. Any other non-null exception object is
            // dropped, and the result then has no thrown exception.
            if (env.Exception is System.Exception ex)
            {
                result.setThrownException(ex);
            }
        }

        return result;
    }

    public static MethodExecutionEnvironment CreateMethodExecutionEnvironment(object invokedObject,
                                                                              string className,
                                                                              string methodName,
                                                                              object[] paramValues,
                                                                              System.Exception thrownException,
                                                                              object returnValue)
    {
        var result = new MethodExecutionEnvironment(invokedObject, className, methodName, ConvertParameters(paramValues));
        // Unlike Convert, both values are set without checks, so null arguments are passed through
        // to the setters.
        result.setThrownException(thrownException);
        result.setReturnValue(returnValue);
        return result;
    }

    public static object[] ConvertParameters(object[] @params)
    {
        if (@params == null)
        {
            return EMPTY_PARAMS;
        }

        return @params;
    }
}
