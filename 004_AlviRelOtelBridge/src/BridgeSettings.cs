using System;

namespace AlviRel.OtelBridge;

internal sealed class BridgeSettings
{
    private const string BridgeEnabledKey = "torlelin.bridge.enabled";
    private const string BridgeEnabledEnvVar = "ALVIREL_BRIDGE_ENABLED";

    internal BridgeSettings(bool bridgeEnabled)
    {
        IsBridgeEnabled = bridgeEnabled;
    }

    internal bool IsBridgeEnabled { get; }

    /// <summary>
    /// Only "false", in any case, disables. Unset, empty, "0" or "no" leave the bridge on. The
    /// dotted key is read only when ALVIREL_BRIDGE_ENABLED is unset or empty.
    /// </summary>
    internal static BridgeSettings FromEnvironment()
    {
        var rawValue = Environment.GetEnvironmentVariable(
            BridgeEnabledEnvVar);

        if (string.IsNullOrEmpty(rawValue))
            rawValue = Environment.GetEnvironmentVariable(
        BridgeEnabledKey);

        return new BridgeSettings(
            !string.Equals(rawValue, "false", StringComparison.OrdinalIgnoreCase));
    }
}
