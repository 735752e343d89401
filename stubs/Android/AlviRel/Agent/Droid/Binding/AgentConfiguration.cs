// Stand-in for AgentConfiguration of the AlviRel Android agent's Java binding: the settings the native agent
// starts with, made by its Builder.
using System.Collections.Generic;
using Android.Content;

namespace AlviRel.Agent.Droid.Binding;

public class AgentConfiguration : Java.Lang.Object
{
    public bool AutoInstrument { get; private set; }
    public Context? Context { get; private set; }
    public string? AppKey { get; private set; }
    public string? ApplicationName { get; private set; }
    public string? CollectorURL { get; private set; }
    public string? ScreenshotURL { get; private set; }
    public int LoggingLevel { get; private set; }
    public bool CrashReportingEnabled { get; private set; }
    public bool ScreenshotsEnabled { get; private set; }
    public bool JSAgentInjectionEnabled { get; private set; }
    public bool JSAgentAjaxEnabled { get; private set; }
    public ICollection<string>? ExcludedUrlPatterns { get; private set; }
    public INetworkRequestCallback? NetworkRequestCallback { get; private set; }
    public ICrashReportCallback? CrashCallback { get; private set; }

    public static Builder InvokeBuilder()
    {
        return new Builder();
    }

    public class Builder : Java.Lang.Object
    {
        private readonly AgentConfiguration _configuration = new();

        public Builder WithAutoInstrument(bool value) { _configuration.AutoInstrument = value; return this; }
        public Builder WithContext(Context? value) { _configuration.Context = value; return this; }
        public Builder WithAppKey(string value) { _configuration.AppKey = value; return this; }
        public Builder WithApplicationName(string value) { _configuration.ApplicationName = value; return this; }
        public Builder WithCollectorURL(string value) { _configuration.CollectorURL = value; return this; }
        public Builder WithScreenshotURL(string value) { _configuration.ScreenshotURL = value; return this; }
        public Builder WithLoggingLevel(int value) { _configuration.LoggingLevel = value; return this; }
        public Builder WithCrashReportingEnabled(bool value) { _configuration.CrashReportingEnabled = value; return this; }
        public Builder WithScreenshotsEnabled(bool value) { _configuration.ScreenshotsEnabled = value; return this; }
        public Builder WithJSAgentInjectionEnabled(bool value) { _configuration.JSAgentInjectionEnabled = value; return this; }
        public Builder WithJSAgentAjaxEnabled(bool value) { _configuration.JSAgentAjaxEnabled = value; return this; }
        public Builder WithExcludedUrlPatterns(ICollection<string> value) { _configuration.ExcludedUrlPatterns = value; return this; }
        public Builder WithNetworkRequestCallback(INetworkRequestCallback value) { _configuration.NetworkRequestCallback = value; return this; }
        public Builder WithCrashCallback(ICrashReportCallback value) { _configuration.CrashCallback = value; return this; }

        public AgentConfiguration Build()
        {
            return (AgentConfiguration)_configuration.MemberwiseClone();
        }
    }
}
