/*
 * Values copied onto root spans; null means not available.
 */
namespace AlviRel.OtelBridge;

internal interface IAgentBridge
{
    string? ApplicationName { get; }
    string? TierName { get; }
    string? CurrentBtName { get; }
    string? RequestGuid { get; }
}
