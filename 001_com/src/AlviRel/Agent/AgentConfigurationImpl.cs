/*
 * Collects the agent's managed settings and mirrors most setters into a native AgentConfiguration
 * builder, keeping a managed copy for each getter. The constructor sets the builder's context and
 * turns auto-instrumentation off. It also validates the app key and registers two native callbacks
 * bound to this instance. Build then turns the builder's state into the native configuration. At
 * run time the native agent calls NetworkRequestCallback, which hands each request to the
 * OnNetworkRequest delegate, and CrashCallback, which converts native crash summaries to managed
 * ones and raises OnCrash.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using AlviRel.Agent.Droid.Binding;
using Java.Lang.Ref;
using Java.Net;

using Android.Content;
using Android.Runtime;

namespace AlviRel.Agent
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    class AgentConfigurationImpl : IAgentConfiguration
    {
        /// <summary>
        /// Native builder that the forwarding setters write into; Build turns what it holds into
        /// androidConfiguration.
        /// </summary>
        Droid.Binding.AgentConfiguration.Builder androidBuilder;
        Droid.Binding.AgentConfiguration androidConfiguration;

        string appKey;
        string applicationName;
        string collectorURL;
        /// <summary>
        /// Starts true and is passed to the builder in the constructor, so crash reporting is on
        /// unless CrashReportingEnabled is later set to false.
        /// </summary>
        bool crashReportingEnabled = true;
        LoggingLevel loggingLevel;
        string screenshotURL;
        /// <summary>
        /// Raised by CrashCallback, with this configuration as sender, each time the native agent
        /// reports crashes.
        /// </summary>
        public event EventHandler<IEnumerable<CrashReportSummary>> OnCrash;
        ISet<string> excludedURLPatterns;
        bool screenshotsEnabled;
        bool _jsAgentEnabled = true;
        private bool _jsAgentAjaxEnabled;

        /// <summary>
        /// Both callbacks are registered here and hold this instance, so they read its delegate and
        /// event only when the native side calls them, not when they are created.
        /// </summary>
        internal AgentConfigurationImpl(string appKey)
        {
            androidBuilder = Droid.Binding.AgentConfiguration.InvokeBuilder();
            androidBuilder.WithAutoInstrument(false);
            androidBuilder.WithContext(Android.App.Application.Context);
            // Goes through the AppKey setter, so the key is validated and forwarded to the builder
            // like any later assignment.
            AppKey = appKey;
            androidBuilder.WithCrashReportingEnabled(crashReportingEnabled);
            androidBuilder.WithNetworkRequestCallback(new NetworkRequestCallback(this));
            androidBuilder.WithCrashCallback(new CrashCallback(this));
        }

        public string AppKey
        {
            get { return appKey; }
            set
            {
                // Validation runs before the field and the builder change, so if it throws, both
                // keep their previous key.
                AgentUtilities.ValidateAppKey(value);
                appKey = value;
                androidBuilder.WithAppKey(value);
            }
        }
        public string ApplicationName
        {
            get { return applicationName; }
            set
            {
                AgentUtilities.ValidateAppName(value);
                applicationName = value;
                androidBuilder.WithApplicationName(value);
            }
        }
        public string CollectorURL
        {
            get { return collectorURL; }
            set
            {
                collectorURL = value;
                androidBuilder.WithCollectorURL(value);
            }
        }
        public LoggingLevel LoggingLevel
        {
            get { return loggingLevel; }
            set
            {
                loggingLevel = value;
                // Several managed levels share one native value: Debug, All and Verbose send 1,
                // Info and Error send 2, and every other level sends 4. The getter still returns
                // the exact managed value that was set.
                switch (value)
        		{
                    case LoggingLevel.Debug:
					case LoggingLevel.All:
				    case LoggingLevel.Verbose:
                        androidBuilder.WithLoggingLevel(1);
        				break;
        			case LoggingLevel.Info:
                    case LoggingLevel.Error:
                        androidBuilder.WithLoggingLevel(2);
        				break;
                    default:
                        androidBuilder.WithLoggingLevel(4);
                        break;
        		}
            }
        }
        public string ScreenshotURL
        {
            get { return screenshotURL; }
            set {
                screenshotURL = value;
                androidBuilder.WithScreenshotURL(value);
            }
        }

        /// <summary>
        /// Kept only on the managed side; nothing here passes it to the builder.
        /// </summary>
        public bool EnableAggregateExceptionReporting { get; set; }

        public bool CrashReportingEnabled
        {
            get { return crashReportingEnabled; }
            set
            {
                crashReportingEnabled = value;
                androidBuilder.WithCrashReportingEnabled(crashReportingEnabled);
            }
        }

        /// <summary>
        /// Kept only on the managed side; nothing here passes it to the builder.
        /// </summary>
        public string? ReachabilityHostname { get; set; }
        public ISet<string> ExcludedURLPatterns
        {
            get { return excludedURLPatterns; }
            set
            {
                excludedURLPatterns = value;
                // The managed set is wrapped as a Java set because the builder takes a Java
                // collection; the getter returns the caller's own set object.
                var set = new Android.Runtime.JavaSet<string>(value);
                androidBuilder.WithExcludedUrlPatterns(set);
            }
        }
        public bool ScreenshotsEnabled
        {
            get { return screenshotsEnabled; }
            set
            {
                screenshotsEnabled = value;
                androidBuilder.WithScreenshotsEnabled(value);
            }
        }

        public bool JsAgentEnabled
        {
            get { return _jsAgentEnabled; }
            set
            {
                _jsAgentEnabled = value;
                androidBuilder.WithJSAgentInjectionEnabled(value);
            }
        }

        public bool JsAgentAjaxEnabled
        {
            get { return _jsAgentAjaxEnabled; }
            set
            {
                _jsAgentAjaxEnabled = value;
                androidBuilder.WithJSAgentAjaxEnabled(value);
            }
        }

        /// <summary>
        /// Not forwarded to the builder. NetworkRequestCallback reads it on every request, so a
        /// delegate set or replaced after Build is still used.
        /// </summary>
        public Func<IHttpRequestTracker, bool>? OnNetworkRequest { get; set; }

        /// <summary>
        /// Builds from whatever the setters have written to the builder up to this call and keeps
        /// the result in androidConfiguration.
        /// </summary>
        internal Droid.Binding.AgentConfiguration Build()
        {
            androidConfiguration = androidBuilder.Build();
            return androidConfiguration;
        }

        class NetworkRequestCallback : Java.Lang.Object, INetworkRequestCallback
        {
            readonly IAgentConfiguration _agentConfiguration;

            public NetworkRequestCallback(IAgentConfiguration config)
            {
                _agentConfiguration = config;
            }

            public bool OnNetworkRequest(Droid.Binding.IHttpRequestTracker tracker)
            {
                // Wraps the native tracker so the managed delegate receives the managed tracker
                // interface.
                var pxRequestTracker = new HttpRequestTrackerImpl(tracker);
                bool? configReturns = _agentConfiguration.OnNetworkRequest?.Invoke(pxRequestTracker);
                // The native tracker's URL is set from the wrapper's Uri after the delegate runs,
                // whether or not a delegate is present.
                tracker.WithURL(new URL(pxRequestTracker.Uri.AbsoluteUri));
                // With no delegate the null-conditional call yields null and true is returned;
                // otherwise the delegate's own answer is returned.
                return configReturns ?? true;
            }
        }

        class CrashCallback : Java.Lang.Object, ICrashReportCallback
        {
            /// <summary>
            /// Typed as the concrete class rather than the interface because OnCrash is raised
            /// through its event field here.
            /// </summary>
            readonly AgentConfigurationImpl _agentConfiguration;

            public CrashCallback(AgentConfigurationImpl config)
            {
                _agentConfiguration = config;
            }

            public void OnCrashesReported(ICollection<Droid.Binding.CrashReportSummary> crashReports)
            {
                // Select is lazy: each enumeration by a subscriber maps crashReports again and yields new
                // summary objects.
                var summaries = System.Linq.Enumerable.Select<Droid.Binding.CrashReportSummary, CrashReportSummary>(crashReports, s => new CrashReportSummary
                {
                    ExceptionId = s.CrashId, ExceptionName = s.ExceptionClass, ExceptionReason = s.ExceptionMessage
                });

                // Nothing happens when no handler is subscribed; subscribers receive the lazy
                // sequence described above.
                _agentConfiguration.OnCrash?.Invoke(_agentConfiguration, summaries);
            }
        }
    }
}
