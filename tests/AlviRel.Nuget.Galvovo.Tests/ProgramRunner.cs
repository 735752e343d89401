/*
 * Calls the tool's non-public static Main by reflection, after setting Program.IsWebApp to false,
 * and returns its exit code.
 */
using System.Reflection;

namespace AlviRel.Nuget.Galvovo.Tests
{
    /// <summary>
    /// Starts the tool through its Main, as a new process would.
    /// </summary>
    internal static class ProgramRunner
    {
        public static int Run(params string[] args)
        {
            Program.IsWebApp = false;
            MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                return (int)main.Invoke(null, new object[] { args });
            }
            catch (TargetInvocationException e)
            {
                // Rethrows Main's own exception with its stack trace instead of the reflection
                // wrapper.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
