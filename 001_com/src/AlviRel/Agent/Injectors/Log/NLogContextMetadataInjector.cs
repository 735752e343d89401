/*
 * Lets the shared injector base set and remove per-context log metadata through NLog's
 * MappedDiagnosticsContext. The type is resolved at run time from its assembly-qualified name, and
 * Set and Remove are bound by name and string parameter types. The base gets "NLog" and 4.1 as the
 * minimum version.
 */
using System;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.TypeUtils;
using Delegates = AlviRel.Common.Utilities.Delegates;
using AlviRel.Log;

namespace AlviRel.Agent.Injectors.Log;

internal class NLogContextMetadataInjector : LogMetadataInjectorBase
{
    private const string NLogAssembly = "NLog";
    private static Version SupportedMinVersion = new Version(4, 1);
    
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.loganalytics.NLogContextMetadataInjector");

    private static RuntimeType MappedDiagnosticsContext = new RuntimeType($"{NLogAssembly}.MappedDiagnosticsContext, {NLogAssembly}");
    
    private static Delegates.TwoParameterStaticMethod<string, string> _SetContextMethod = new(MappedDiagnosticsContext, 
        "Set", typeof(string), typeof(string));

    private static Delegates.OneParameterStaticMethod<string> _RemoveContextMethod = new(MappedDiagnosticsContext,
        "Remove", typeof(string));
    
    /// <summary>
    /// The lambdas only call the delegates when the base invokes them.
    /// </summary>
    public NLogContextMetadataInjector() : base(Log, NLogAssembly, SupportedMinVersion,
        (key, value) => _SetContextMethod.Invoke(key, value), key => _RemoveContextMethod.Invoke(key))
    {
    }
}
