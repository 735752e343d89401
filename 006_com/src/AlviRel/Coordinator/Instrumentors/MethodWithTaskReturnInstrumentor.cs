/*
 * Sets up a configuration that allows non-exact matching and excludes two class names by exact
 * comparison. It instruments get_Request methods on classes whose names match the pattern
 * ShellExecute, with a call-count transformation that names LogManager.
 */
using System;
using AlviRel.Agent.Conf;
using ProtoBuf;

namespace AlviRel.Coordinator.Instrumentors
{
    sealed class MethodWithTaskReturnInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Always returns true, replacing the base class value for this instrumentor only.
        /// </summary>
        public override bool AllowNonExactMatch
        {
            get { return true; }
        }

        public MethodWithTaskReturnInstrumentor()
        {
            instrumentation = newXmlGeneratedConf(false);
            // With StringMatchType.Equals, only these exact full names are excluded, not nested or
            // similarly named types.
            instrumentation.AddClassToIgnore("System.Windows.Forms.WindowsFormsSynchronizationContext", StringMatchType.Equals);
            instrumentation.AddClassToIgnore("Microsoft.Win32.Win32NativeMethods.ShellExecute", StringMatchType.Equals);

            IExtensible methodXform = new MethodTransformation(MethodTransformationType.METHODxCALLxCOUNT, "AlviRel.Agent.Logging.LogManager", -1);
            // Two match types apply here: the class name is tested as a regex, and the method name
            // get_Request is compared under NameStringContains at the method level.
            instrumentation.AddClassToInstrument(new StringMatch("ShellExecute", StringMatchType.MatchesRegex), ClassMatchType.Equals, new MethodMatch[] { new MethodMatch(new StringMatch("get_Request", StringMatchType.Equals), MethodMatchType.NameStringContains, (MethodTransformation)methodXform) });
        }
    }
}
