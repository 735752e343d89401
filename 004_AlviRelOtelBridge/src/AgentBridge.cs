/*
 * Reads application, tier and request details from an agent already loaded in the process, using
 * reflection over its fields and methods, and exposes them as nullable strings. Each property
 * getter calls EnsureInitialized, which works under a lock: it finds the agent types, walks static
 * fields to the transaction monitor, binds two delegates and caches two names. While a piece is
 * still missing, both flags stay false, so the next call retries. A missing agent type, missing
 * methods or any exception sets _disabled for good. After setup, CurrentBtName and RequestGuid
 * call into the agent on every read, while ApplicationName and TierName return values read once.
 */
using System;
using System.Linq;
using System.Reflection;
using AlviRel.OtelBridge.Logging;

namespace AlviRel.OtelBridge;

internal sealed class AgentBridge : IAgentBridge
{
    private const string DotNetAgentTypeName =
        "com.alvirel.ee.agent.appagent.kernel.DotNetAgent";

    private const string TransactionMonitoringServiceTypeName =
        "com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService";

    /// <summary>
    /// Serializes initialization so that one thread at a time walks the agent's fields and writes
    /// the cached state.
    /// </summary>
    private readonly object _lock = new();
    private readonly Logger _logger = new();

    /// <summary>
    /// Both flags are volatile so the unlocked checks in EnsureInitialized and FailedToInitialize
    /// see writes made under the lock by another thread; nothing sets _disabled back to false once
    /// it is true.
    /// </summary>
    private volatile bool _disabled;
    private volatile bool _initialized;

    /// <summary>
    /// Found types are kept across retries, so a later attempt skips the assembly scan.
    /// </summary>
    private Type? _dotNetAgentType;
    private Type? _tmsType;

    /// <summary>
    /// Bound to the transaction monitor instance, so each call reads the agent's current value, not
    /// a snapshot taken at setup.
    /// </summary>
    private Func<string?>? _getCurrentBtName;
    private Func<string?>? _getRequestGuid;

    /// <summary>
    /// Read once when initialization succeeds; they stay null until then and are never refreshed.
    /// </summary>
    private string? _cachedApplicationName;
    private string? _cachedTierName;

    public string? ApplicationName
    {
        get
        {
            EnsureInitialized();
            return _cachedApplicationName;
        }
    }

    public string? TierName
    {
        get
        {
            EnsureInitialized();
            return _cachedTierName;
        }
    }

    public string? CurrentBtName
    {
        get
        {
            // If the agent call throws, the bridge is disabled. After that this getter and
            // RequestGuid return null, while ApplicationName and TierName keep returning whatever
            // was cached before.
            if (FailedToInitialize()) return null;

            try
            {
                return _getCurrentBtName?.Invoke();
            }
            catch
            {
                Disable();
                return null;
            }
        }
    }

    public string? RequestGuid
    {
        get
        {
            if (FailedToInitialize()) return null;

            try
            {
                return _getRequestGuid?.Invoke();
            }
            catch
            {
                Disable();
                return null;
            }
        }
    }

    /// <summary>
    /// True when the bridge was already disabled or this attempt disabled it; a pending retry
    /// returns false, and because the delegates are still null the getters then yield null.
    /// </summary>
    private bool FailedToInitialize()
    {
        if (_disabled)
            return true;

        EnsureInitialized();
        return _disabled;
    }

    private void EnsureInitialized()
    {
        // The unlocked check keeps the common path cheap; the repeat inside the lock stops a
        // second thread from redoing work the first one finished while it waited.
        if (_disabled || _initialized)
            return;

        lock (_lock)
        {
            if (_disabled || _initialized)
                return;

            if (_dotNetAgentType == null)
                _dotNetAgentType = FindLoadedType(DotNetAgentTypeName);

            // Unlike the readiness checks further down, a missing agent type disables permanently
            // instead of retrying.
            if (_dotNetAgentType == null)
            {
                Disable();
                _logger.Info("AlviRel .Net Agent not detected. Disabling bridge.");
                return;
            }

            try
            {
                // The kernel and lifecycle manager values serve as readiness gates: while either
                // is null the method returns with both flags false, so the next span retries.
                var kernel = _dotNetAgentType
                    .GetField("_kernel", BindingFlags.NonPublic | BindingFlags.Static)
                    ?.GetValue(null);

                if (kernel == null)
                {
                    _logger.Info("AlviRel agent detected but kernel is not yet available. Will retry on next span.");
                    return;
                }

                var lifeCycleManager = kernel.GetType()
                    .GetField("lifeCycleManager", BindingFlags.NonPublic | BindingFlags.Instance)
                    ?.GetValue(kernel);

                if (lifeCycleManager == null)
                {
                    _logger.Info("AlviRel kernel found but lifecycle manager is not yet available. Will retry on next span.");
                    return;
                }

                var agentAssembly = _dotNetAgentType?.Assembly;
                // Searches the agent's own assembly first, then the other loaded assemblies; a
                // null result leaves transactionMonitor null and leads to a retry.
                if (_tmsType == null)
                    _tmsType = FindLoadedType(TransactionMonitoringServiceTypeName, agentAssembly);

                var transactionMonitor = _tmsType?
                    .GetField("transactionMonitor", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.GetValue(null);

                if (transactionMonitor == null)
                {
                    _logger.Info("AlviRel agent detected but transaction monitor is not yet available. Will retry on next span.");
                    return;
                }

                var tmType = transactionMonitor.GetType();

                var configManager = tmType
                    .GetField("configManager", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                    ?.GetValue(transactionMonitor);

                if (configManager == null)
                {
                    _logger.Info("AlviRel agent detected but not fully initialized yet. Will retry on next span.");
                    return;
                }

                var appNameMethod =
                    tmType.GetMethod("getApplicationName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                var tierNameMethod =
                    tmType.GetMethod("getTierName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                var currentBtNameMethod =
                    tmType.GetMethod("getCurrentBtName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                var requestGuidMethod =
                    tmType.GetMethod("getRequestGuid", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

                // Missing methods disable the bridge rather than schedule a retry.
                if (appNameMethod == null ||
                    tierNameMethod == null ||
                    currentBtNameMethod == null ||
                    requestGuidMethod == null)
                {
                    _logger.Warning("AlviRel agent detected but required methods are not available. Disabling bridge.");
                    Disable();
                    return;
                }

                // CreateDelegate throws if the method's signature does not fit Func<string?>, and
                // the catch below then disables the bridge.
                _getCurrentBtName = (Func<string?>)currentBtNameMethod
                    .CreateDelegate(typeof(Func<string?>), transactionMonitor);

                _getRequestGuid = (Func<string?>)requestGuidMethod
                    .CreateDelegate(typeof(Func<string?>), transactionMonitor);

                if (_getCurrentBtName == null || _getRequestGuid == null)
                {
                    _logger.Warning("AlviRel agent detected but required methods are not available. Disabling bridge.");
                    Disable();
                    return;
                }

                // The as cast turns a non-string result into null instead of throwing.
                // _initialized is written after the delegates and names are stored, so a thread
                // that sees it true also sees them.
                _cachedApplicationName = appNameMethod.Invoke(transactionMonitor, Array.Empty<object>()) as string;
                _cachedTierName = tierNameMethod.Invoke(transactionMonitor, Array.Empty<object>()) as string;
                _initialized = true;
                _logger.Info($"Successfully initialized AlviRel AgentBridge. ApplicationName='{_cachedApplicationName}', TierName='{_cachedTierName}'.");
            }
            catch (Exception ex)
            {
                // Any reflection failure, including an exception thrown by the agent methods
                // invoked above, ends in a permanent disable.
                _logger.Error(ex, "Exception occurred while initializing AlviRel AgentBridge. Disabling bridge.");
                Disable();
            }
        }
    }

    private void Disable()
    {
        _disabled = true;
    }

    /// <summary>
    /// Returns the first match, checking the preferred assembly and then the loaded non-dynamic,
    /// non-system assemblies in AppDomain order; returns null when none holds the type. Assemblies
    /// loaded after the call are not seen.
    /// </summary>
    private static Type? FindLoadedType(string fullName, Assembly? preferredAssembly = null)
    {
        if (preferredAssembly != null)
        {
            var type = preferredAssembly.GetType(fullName, throwOnError: false, ignoreCase: false);
            if (type != null)
                return type;
        }

        var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.IsDynamic && !IsSystemAssembly(a));

        foreach (var assembly in loadedAssemblies)
        {
            var type = assembly.GetType(fullName, throwOnError: false, ignoreCase: false);
            if (type != null)
                return type;
        }

        return null;
    }

    /// <summary>
    /// Prefix match on the full display name. For example 'mscorlib, Version=…' is skipped, but
    /// 'mscorlibExtra, …' is not, because of the comma. 'System.' needs the dot, so 'SystemTools'
    /// is still scanned. A null name counts as non-system.
    /// </summary>
    private static bool IsSystemAssembly(Assembly assembly)
    {
        var name = assembly.FullName;
        if (name == null)
            return false;

        return name.StartsWith("System.", StringComparison.Ordinal) ||
               name.StartsWith("Microsoft.", StringComparison.Ordinal) ||
               name.StartsWith("OpenTelemetry", StringComparison.Ordinal) ||
               name.StartsWith("mscorlib,", StringComparison.Ordinal) ||
               name.StartsWith("netstandard,", StringComparison.Ordinal);
    }
}
