/*
 * Reports whether any method further up the current call stack matches one of the given fully
 * qualified method names.
 */
namespace AlviRel.Agent.Services
{
  using System.Diagnostics;

  internal static class MethodContext
  {
    public static bool CalledFromAny(params string[] qualifiedMethodNames)
    {
      // Skipping two frames leaves out this method and its direct caller, so the search starts at
      // the caller's caller.
      var trace = new StackTrace(2, fNeedFileInfo: false);

      foreach (StackFrame stackFrame in trace.GetFrames())
      {
        var frameMethod = stackFrame.GetMethod();

        foreach (var qualifiedMethodName in qualifiedMethodNames)
        {
          // Quick check that method name matches
          if (!qualifiedMethodName.EndsWith(frameMethod.Name))
          {
            continue;
          }

          if (QualifiedMethodMatches(frameMethod, qualifiedMethodName))
          {
            return true;
          }
        }
      }

      return false;
    }

    private static bool QualifiedMethodMatches(System.Reflection.MethodBase method, string qualifiedMethodName)
    {
      // Falls back to Namespace.Name when FullName is null; for example, a method Run on type A.B
      // gives "A.B.Run", which must equal the requested name exactly.
      string methodNamespace = method.DeclaringType.FullName ?? $"{method.DeclaringType.Namespace}.{method.DeclaringType.Name}";
      string qualifiedName = $"{methodNamespace}.{method.Name}";

      return qualifiedName == qualifiedMethodName;
    }
  }
}
