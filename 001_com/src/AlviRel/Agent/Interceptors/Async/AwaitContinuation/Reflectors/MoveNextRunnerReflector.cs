/*
 * Inspects the runtime's MoveNextRunner objects: it recognises them, subclasses included, reads
 * the type of the state machine they hold, and reads or writes an extra instance field named by
 * TorleLinStateName. The getters and the setter live in static fields filled through
 * DynamicMethodUtils and shared by every instance. HasAlviRelStateField tells callers whether that
 * field exists. SetAlviRelState and GetAlviRelState only make sense when it returns true.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors.Async.AwaitContinuation.Reflectors;

internal interface IMoveNextRunnerReflector
{
    bool IsMoveNextRunner(object? o);
    object? GetStateMachineType(object? o);
    bool HasAlviRelStateField();
    void SetAlviRelState(object? o, object? state);
    object? GetAlviRelState(object? o);
}

internal class MoveNextRunnerReflector : IMoveNextRunnerReflector
{
    private static readonly Type? MoveNextRunnerType =
        Type.GetType("System.Runtime.CompilerServices.AsyncMethodBuilderCore+MoveNextRunner");

    /// <summary>
    /// Name of the private instance field that HasAlviRelStateField probes and that SetAlviRelState
    /// and GetAlviRelState access.
    /// </summary>
    private const string TorleLinStateName = "_appdstate";

    private static DynamicMethodUtils.SafeGetterDelegate<object, object?>? _getStateMachine;
    private static DynamicMethodUtils.SafeSetterDelegate<object, object?>? _setTorleLinState;
    private static DynamicMethodUtils.SafeGetterDelegate<object, object?>? _getTorleLinState;

    /// <summary>
    /// Cached answer of HasAlviRelStateField; it is null until the first call.
    /// </summary>
    private static bool? _hasAlviRelStateField;

    public bool IsMoveNextRunner(object? o)
    {
        if (o == null || MoveNextRunnerType == null)
            return false;

        var type = o.GetType();
        // Unlike the continuation wrapper check, derived runner types also match here.
        return type == MoveNextRunnerType || type.IsSubclassOf(MoveNextRunnerType);
    }

    public object? GetStateMachineType(object? o)
    {
        // This overload is given the object rather than a type, so the getter is built from
        // whichever runner is passed on the first call.
        DynamicMethodUtils.InitOnceGetterDelegate(ref _getStateMachine, o!, "m_stateMachine");
        var stateMachine = _getStateMachine!.Call(o!);
        // A runner that holds no state machine yields null instead of a type.
        if (stateMachine == null)
            return null;

        return stateMachine.GetType();
    }

    public bool HasAlviRelStateField()
    {
        // Computed once. If the runner type did not resolve, the null-conditional gives null, null
        // != null is false, and false is cached for good.
        _hasAlviRelStateField ??=
            MoveNextRunnerType?.GetField(TorleLinStateName,
                BindingFlags.NonPublic | BindingFlags.Instance) != null;
        return _hasAlviRelStateField.Value;
    }

    public void SetAlviRelState(object? o, object? state)
    {
        // Assumes the runner type resolved and o is a runner, as checked through IsMoveNextRunner
        // and HasAlviRelStateField.
        DynamicMethodUtils.InitOnceSetterDelegate(ref _setTorleLinState, MoveNextRunnerType!, TorleLinStateName);
        _setTorleLinState!.Call(o!, state);
    }

    public object? GetAlviRelState(object? o)
    {
        // Has the same preconditions as SetAlviRelState; it returns whatever was last stored in
        // the field, or null.
        DynamicMethodUtils.InitOnceGetterDelegate(ref _getTorleLinState, MoveNextRunnerType!, new[] { TorleLinStateName });
        return _getTorleLinState!.Call(o!);
    }
}
