/*
 * Sets up an instrumentor, off unless enabled, that matches methods by signature prefix in any
 * class, with the task and compiler-services namespaces excluded.
 */
namespace AlviRel.Agent.Instrumentors
{
    using AlviRel.Agent.Conf;
    using System.Reflection;

    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MethodWithTaskReturnInstrumentor : AInstrumentor
    {
        public const string InterceptorName = "MethodWithTaskReturn";

        public override bool DisabledByDefault => true;
        public MethodWithTaskReturnInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // Both ignore rules use StartsWith, so any class whose name begins with either
            // namespace is left out.
            Instrumentation.AddClassToIgnore("System.Threading.Tasks", StringMatchType.StartsWith);
            Instrumentation.AddClassToIgnore("System.Runtime.CompilerServices", StringMatchType.StartsWith);

            var t = new MethodTransformation(MethodTransformationType.Classic, InterceptorName);
            // The regex .+ accepts any non-empty class name; the method text must start with the
            // Task type name, which in these signature strings comes first as the return type.
            Instrumentation.AddClassToInstrument(new StringMatch(".+", StringMatchType.Regex), ClassMatchType.IsClass,
                new MethodMatch(new StringMatch("System.Threading.Tasks.Task", StringMatchType.StartsWith), MethodMatchType.Signature, t)
                );
        }
    }
}
