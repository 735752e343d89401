/*
 * Reads a Serilog LogEvent from Serilog 2.0 on: its exception, level, rendered message and
 * property dictionary, and adds a property unless one with that name is already present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Loggers.Serilog
{
    [RuntimeTarget(
        "Serilog.Events.LogEvent, Serilog",
        MinimumSupportedVersion = "2.0")]
    [NugetPackage("Serilog", Versions = "[2.0,)")]
    public interface ILogEvent

    {
        Exception Exception { get; }

        /// <summary>
        /// The runtime LogEventLevel is exposed through the local LogEventLevel enum, which lists
        /// the same six levels.
        /// </summary>
        [RuntimeType("Serilog.Events.LogEventLevel, Serilog")]
        LogEventLevel Level { get; }

        /// <summary>
        /// Bound to the member named _properties, not to a public property named Properties.
        /// </summary>
        [ReflectionProperty("_properties")]
        IDictionary Properties { get; }


        string RenderMessage(IFormatProvider formatProvider = null);

        void AddPropertyIfAbsent([RuntimeType("Serilog.Events.LogEventProperty, Serilog")] object property);
    }
}
