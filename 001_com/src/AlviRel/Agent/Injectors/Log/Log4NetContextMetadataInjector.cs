/*
 * Lets the shared injector base set and remove per-context log metadata through log4net's MDC. The
 * type is found at run time from its assembly-qualified name string. The base gets "log4net" and
 * 2.0 as the minimum version.
 */
using System;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.TypeUtils;
using Delegates = AlviRel.Common.Utilities.Delegates;
using AlviRel.Log;

namespace AlviRel.Agent.Injectors.Log;

internal class Log4NetContextMetadataInjector : LogMetadataInjectorBase
{
    private const string Log4NetAssembly = "log4net";
    private static Version SupportedMinVersion = new Version(2, 0);
    
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.loganalytics.Log4NetContextMetadataInjector");

    private static RuntimeType MappedDiagnosticsContext = new RuntimeType($"{Log4NetAssembly}.MDC, {Log4NetAssembly}");
    
    /// <summary>
    /// Binds to the static Set(string, string) on the resolved MDC type by method name and
    /// parameter types.
    /// </summary>
    private static Delegates.TwoParameterStaticMethod<string, string> _SetContextMethod = new(MappedDiagnosticsContext, 
        "Set", typeof(string), typeof(string));

    private static Delegates.OneParameterStaticMethod<string> _RemoveContextMethod = new(MappedDiagnosticsContext,
        "Remove", typeof(string));
    
    /// <summary>
    /// The lambdas only call the delegates when the base invokes them.
    /// </summary>
    public Log4NetContextMetadataInjector() : base(Log, Log4NetAssembly, SupportedMinVersion,
        (key, value) => _SetContextMethod.Invoke(key, value), key => _RemoveContextMethod.Invoke(key))
    {
    }
}
