/*
 * Detects the runtime's continuation wrapper objects by exact type match and reads their private
 * m_continuation field. The getter for that field sits in a static field shared by all instances.
 * GetContinuation relies on the wrapper type having resolved, so callers check
 * IsContinuationWrapper first.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Design;
using System.Linq.Expressions;
using AlviRel.Agent.Interceptors.AsyncUtils;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors.Async.AwaitContinuation.Reflectors;

internal interface IContinuationWrapperReflector
{
    bool IsContinuationWrapper(object? o);
    object? GetContinuation(object? continuationWrapper);
}

internal class ContinuationWrapperReflector : IContinuationWrapperReflector
{
    private static readonly Type? ContinuationWrapperType =
        Type.GetType("System.Runtime.CompilerServices.AsyncMethodBuilderCore+ContinuationWrapper");

    private static DynamicMethodUtils.SafeGetterDelegate<object, object?>? _getContinuation;

    public bool IsContinuationWrapper(object? o)
    {
        if (o == null || ContinuationWrapperType == null)
            return false;
        // This is an exact comparison, so subclasses of the wrapper type are not matched.
        return o.GetType() == ContinuationWrapperType;
    }

    public object? GetContinuation(object continuationWrapper)
    {
        // The static field is passed by ref so the helper can fill it with the getter; the
        // dereference on the next line assumes it is set.
        DynamicMethodUtils.InitOnceGetterDelegate(ref _getContinuation, ContinuationWrapperType!, new[] { "m_continuation" });
        return _getContinuation!.Call(continuationWrapper);
    }
}
