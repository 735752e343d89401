using System.Runtime.CompilerServices;

namespace AlviRel.Agent
{
    /// <summary>
    /// Short descriptions of agent objects for log messages: the type name and identity hash, and
    /// for an instrumented call its declaring type and method.
    /// </summary>
    public static class DescriptionOfExtensions
    {
        public static string DescriptionOf(this MethodExecutionEnv env)
        {
            if (env == null)
            {
                return "null";
            }
            return $"{env.DeclaringType}.{env.MethodName}";
        }

        public static string DescriptionOf(this object value)
        {
            if (value == null)
            {
                return "null";
            }
            return $"{value.GetType().Name}#{RuntimeHelpers.GetHashCode(value)}";
        }

        public static string DescriptionOf(this object value, MethodExecutionEnv env)
        {
            return $"{value.DescriptionOf()} in {env.DescriptionOf()}";
        }

        public static string DescriptionOf(this object value, string className, string methodName, object[] paramValues)
        {
            return $"{value.DescriptionOf()} in {className}.{methodName}({paramValues?.Length ?? 0} args)";
        }
    }
}
