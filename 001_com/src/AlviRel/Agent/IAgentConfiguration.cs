/*
 * Declares the settable configuration contract for the agent: app key, collector and screenshot
 * endpoints, reachability host, logging level, application name, excluded URL patterns, feature
 * switches, a per-request callback and a crash event.
 */
using System;
using System.Collections.Generic;

namespace AlviRel.Agent
{
    public interface IAgentConfiguration
    {
        string AppKey { get; set; }
        string CollectorURL { get; set; }
        string ScreenshotURL { get; set; }
        string ReachabilityHostname { get; set; }
        LoggingLevel LoggingLevel { get; set; }
        string ApplicationName { get; set; }
        ISet<string> ExcludedURLPatterns { get; set; }
        bool ScreenshotsEnabled { get; set; }
        bool EnableAggregateExceptionReporting { get; set; }
        /// <summary>
        /// Takes a request tracker and returns a bool; how that result is used depends on the code
        /// that invokes it.
        /// </summary>
        Func<IHttpRequestTracker, bool> OnNetworkRequest { get; set; }
        event EventHandler<IEnumerable<CrashReportSummary>> OnCrash;
        bool CrashReportingEnabled {get;set;}
        bool JsAgentEnabled {get;set;}
        bool JsAgentAjaxEnabled {get;set;}
    }
}
