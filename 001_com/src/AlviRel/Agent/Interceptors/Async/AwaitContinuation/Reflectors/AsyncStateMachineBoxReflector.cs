/*
 * Recognises the runtime's boxed async state machines and pulls the state machine type out of
 * their generic arguments. It does this by comparing an object's generic type definition with the
 * one resolved by name. When the name does not resolve, the static type stays null and no object
 * is recognised.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors.Async.AwaitContinuation.Reflectors;

internal interface IAsyncStateMachineBoxReflector
{
    object? GetStateMachineType(object? o);
    bool IsAsyncStateMachineBox(object? o);
    bool HasAlviRelStateField();
    AlviRelState GetOrCreateAlviRelState(object task);
    AlviRelState GetAlviRelState(object task);
}

internal class AsyncStateMachineBoxReflector : TaskReflector, IAsyncStateMachineBoxReflector
{
    /// <summary>
    /// Type.GetType returns null rather than throwing when the name is not found, which
    /// IsAsyncStateMachineBox checks for.
    /// </summary>
    private static readonly Type? AsyncStateMachineBoxType =
        Type.GetType("System.Runtime.CompilerServices.AsyncTaskMethodBuilder`1+AsyncStateMachineBox`1");

    public object? GetStateMachineType(object? o)
    {
        // The caller must pass a non-null box. A nested generic type carries its outer type's
        // parameter first, so index 0 is the result type and index 1 is the state machine type.
        var type = o!.GetType();
        if (!type.IsGenericType)
            return null;

        var genericParams = type.GetGenericArguments();
        return genericParams[1];
    }

    public bool IsAsyncStateMachineBox(object? o)
    {
        if (o == null || AsyncStateMachineBoxType == null)
            return false;

        var type = o.GetType();
        return type.IsGenericType && type.GetGenericTypeDefinition() == AsyncStateMachineBoxType;
    }
}
