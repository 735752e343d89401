/*
 * Adds agent-supplied application, tier, name and request identifiers as tags when root activities
 * start. Reading the four bridge values on each root span also triggers the bridge's lazy
 * initialization and its retries.
 */
using System.Diagnostics;
using OpenTelemetry;
using AlviRel.OtelBridge.Logging;

namespace AlviRel.OtelBridge;

internal sealed class BridgeActivityProcessor : BaseProcessor<Activity>
{
    private const string TorlelinAppName = "torlelin.app.name";
    private const string TorlelinTierName = "torlelin.tier.name";
    private const string TorlelinBtName = "torlelin.bt.name";
    private const string TorlelinRequestGuid = "torlelin.request.guid";

    private readonly IAgentBridge _agentBridge;
    private readonly Logger _logger = new Logger();

    internal BridgeActivityProcessor(IAgentBridge agentBridge)
    {
        _agentBridge = agentBridge;
    }

    public override void OnStart(Activity data)
    {
        if (!IsRoot(data))
            return;

        TrySetTag(data, TorlelinAppName, _agentBridge.ApplicationName);
        TrySetTag(data, TorlelinTierName, _agentBridge.TierName);
        TrySetTag(data, TorlelinBtName, _agentBridge.CurrentBtName);
        TrySetTag(data, TorlelinRequestGuid, _agentBridge.RequestGuid);
    }

    /// <summary>
    /// Both parent fields must be empty, so spans that continue an incoming remote context are not
    /// treated as root.
    /// </summary>
    private static bool IsRoot(Activity activity)
    {
        return string.IsNullOrEmpty(activity.ParentId) &&
               activity.ParentSpanId == default(ActivitySpanId);
    }

    private void TrySetTag(Activity activity, string key, string? value)
    {
        // Null or empty values add no tag at all.
        if (!string.IsNullOrEmpty(value))
        {
            // The check avoids formatting the message when debug output is off.
            if (_logger.IsDebugEnabled)
                _logger.Debug($"TraceId = {activity.TraceId}; Setting tag {key}={value}");
            activity.SetTag(key, value);
        }
    }
}
