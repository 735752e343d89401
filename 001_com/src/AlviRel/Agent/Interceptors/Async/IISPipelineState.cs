/*
 * Keeps one IISPipelineState per request in HttpContext.Items under a fixed key. It holds the
 * begin interceptor's state and, once parked, the detached transaction. FindState returns null
 * when the key is missing or holds another type, and SetOrAddState overwrites any earlier entry.
 */
using System.Web;
using AlviRel.Agent.Interceptors.AsyncUtils;

namespace AlviRel.Agent.Interceptors.Async;

internal class IISPipelineState
{
    private const string StateValueItemName = "AlviRel.IISState";

    public object? BeginState { get; set; }
    public BtValue? Bt { get; set; }

    public IISPipelineState(object? beginState)
    {
        BeginState = beginState;
    }

    internal static IISPipelineState? FindState(HttpContext context) => context.Items[StateValueItemName] as IISPipelineState;

    internal static void SetOrAddState(HttpContext context, IISPipelineState state) => context.Items[StateValueItemName] = state;

    internal static void RemoveState(HttpContext context) => context.Items.Remove(StateValueItemName);
}
