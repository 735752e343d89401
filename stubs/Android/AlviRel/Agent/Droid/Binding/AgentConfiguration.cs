// Stand-in for AgentConfiguration of the AlviRel Android agent's Java binding: the settings the native agent
// starts with, made by its Builder.
using System.Collections.Generic;
using Android.Content;

namespace AlviRel.Agent.Droid.Binding;

/// <summary>
/// In this stub, each With method ignores its argument, so Build gives a configuration without the
/// settings the real builder records.
/// </summary>
public class AgentConfiguration : Java.Lang.Object
{
    public static Builder InvokeBuilder()
    {
        return new Builder();
    }

    public class Builder : Java.Lang.Object
    {
        public Builder WithAutoInstrument(bool value) { return this; }
        public Builder WithContext(Context? value) { return this; }
        public Builder WithAppKey(string value) { return this; }
        public Builder WithApplicationName(string value) { return this; }
        public Builder WithCollectorURL(string value) { return this; }
        public Builder WithScreenshotURL(string value) { return this; }
        public Builder WithLoggingLevel(int value) { return this; }
        public Builder WithCrashReportingEnabled(bool value) { return this; }
        public Builder WithScreenshotsEnabled(bool value) { return this; }
        public Builder WithJSAgentInjectionEnabled(bool value) { return this; }
        public Builder WithJSAgentAjaxEnabled(bool value) { return this; }
        public Builder WithExcludedUrlPatterns(ICollection<string> value) { return this; }
        public Builder WithNetworkRequestCallback(INetworkRequestCallback value) { return this; }
        public Builder WithCrashCallback(ICrashReportCallback value) { return this; }

        public AgentConfiguration Build()
        {
            return new AgentConfiguration();
        }
    }
}
