/*
 * Adds an NLog layout token, appdomainid, that writes the numeric ID of the current application
 * domain into each log line.
 */
using System;
using System.Text;
using NLog;
using NLog.LayoutRenderers;

namespace NLogExtension
{
    [LayoutRenderer("appdomainid")]
    internal class AppDomainIdLayoutRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            builder.Append(AppDomain.CurrentDomain.Id);
        }
    }
}
