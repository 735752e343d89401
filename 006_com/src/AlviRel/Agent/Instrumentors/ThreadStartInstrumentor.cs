using System;
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Instrumentor for Forking Thread Start Tracking
    /// </summary>
    /// <seealso cref="AlviRel.Agent.Instrumentors.AInstrumentor" />
    [Obfuscation(ApplyToMembers = false, Exclude = true)]
    internal abstract class ThreadStartInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Both tracker names are the keys the transformations below use to find their
        /// interceptors, so renaming either breaks that link.
        /// </summary>
        public const string ExecutionTrackerInterceptorName = "Forking Thread Start Execution Tracker";
        public const string InstanceTrackerInterceptorName = "Forking Thread Start Instance Tracker";
        /// <summary>
        /// Gets a value indicating whether this <see cref="AInstrumentor"/> is disabled by default.
        /// </summary>
        /// <value>
        /// <c>true</c> if disabled by default; otherwise, <c>false</c>.
        /// </value>
        public override bool DisabledByDefault { get { return true; } }

        /// <summary>
        /// Initializes the default instrumentation.
        /// </summary>
        protected ThreadStartInstrumentor()
        {
            // The instrumentation instance must exist before any class is added to it below.
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            // patch static methods
            this.Instrumentation.AddClassToInstrument(
                "System.Threading.ExecutionContext",
                ClassMatchType.IsClass,
                new MethodMatch(
                    "runTryCode",  // Due to a bug in this version of mscorlib, 
                    MethodMatchType.Name, // we cannot be more specific on a signature match, it throws an exception.
                    new MethodTransformation(
                        MethodTransformationType.NoDependency,
                        ExecutionTrackerInterceptorName)));
            // Matched by name only, so every overload of ThreadStart_Context on ThreadHelper is
            // hooked.
            this.Instrumentation.AddClassToInstrument(
                "System.Threading.ThreadHelper",
                ClassMatchType.IsClass,
                new MethodMatch(
                    "ThreadStart_Context",  // Due to a bug in this version of mscorlib, 
                    MethodMatchType.Name, // we cannot be more specific on a signature match, it throws an exception.
                    new MethodTransformation(
                        MethodTransformationType.NoDependency,
                        ExecutionTrackerInterceptorName)));

            // patch instance methods
            this.Instrumentation.AddClassToInstrument(
                "System.Threading.Thread",
                ClassMatchType.IsClass,
                new MethodMatch("System.Void Start()", new MethodTransformation(MethodTransformationType.NoDependency, InstanceTrackerInterceptorName)),
                new MethodMatch("System.Void Start(System.Object)", new MethodTransformation(MethodTransformationType.NoDependency, InstanceTrackerInterceptorName)));
        }
    }
}
