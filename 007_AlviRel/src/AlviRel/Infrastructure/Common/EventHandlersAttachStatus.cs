/*
 * Records whether event handlers are currently attached or not.
 */
namespace AlviRel.Infrastructure.Common
{
    public enum EventHandlersAttachStatus
    {
        NoEventHandlersAttached,
        EventHandlersAttached
    }
}
