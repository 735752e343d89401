/*
 * Reaches OpenTelemetry's SuppressInstrumentationScope through a runtime lookup by
 * assembly-qualified name, so this code needs no compile-time reference to OpenTelemetry. The type
 * is resolved with FailQuietly set. Its static Begin(bool) method and IsSuppressed getter are
 * bound as delegates, which the public Begin and IsSuppressed members invoke.
 */
using System;

using Delegates = AlviRel.Common.Utilities.Delegates;
using TypeUtils = AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Controller_api.OpenTelemetry;

internal static class SuppressInstrumentationScope
{
    public static bool IsSuppressed => IsSuppressedMethod.Invoke();

    public static IDisposable Begin()
    {
        // Passing true opens a scope that suppresses instrumentation until the returned
        // IDisposable is disposed.
        return BeginMethod.Invoke(true);
    }

    /// <summary>
    /// This field is declared before the two delegates because static fields initialize in textual
    /// order, and both delegates need this type.
    /// </summary>
    private static readonly TypeUtils.RuntimeType SuppressInstrumentationScopeType =
        new TypeUtils.RuntimeType("OpenTelemetry.SuppressInstrumentationScope, OpenTelemetry") { FailQuietly = true };

    private static readonly Delegates.OneParameterStaticMethod<IDisposable, bool> BeginMethod =
        new Delegates.OneParameterStaticMethod<IDisposable, bool>(SuppressInstrumentationScopeType, "Begin",
                                                                  new TypeUtils.RuntimeType[] { typeof(bool) });

    private static readonly Delegates.ZeroParameterStaticMethod<bool> IsSuppressedMethod =
        new Delegates.ZeroParameterStaticMethod<bool>(SuppressInstrumentationScopeType, "get_IsSuppressed");
}
