/*
 * Reflection view of ASP.NET Core's ActionDescriptor, bound from version 3.0, exposing its id,
 * attribute route template, route values and filters.
 */
using System.Collections;
using System.Collections.Generic;

using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    /// <summary>
    /// Represents a controller type and action information.
    /// </summary>
    [RuntimeTarget(
        "Microsoft.AspNetCore.Mvc.Abstractions.ActionDescriptor, Microsoft.AspNetCore.Mvc.Abstractions",
        MinimumSupportedVersion = "3.0")]
    [NugetPackage(
        "Microsoft.AspNetCore.Mvc.Abstractions", Versions = "3.0")]
    [FrameworkReference("Microsoft.AspNetCore.App", Versions = "3.0")]
    public interface IActionDescriptor
    {
        [ReflectionProperty("Id")]
        string Id { get; }

        /// <summary>
        /// In ASP.NET Core, AttributeRouteInfo is null for conventionally routed actions, so this
        /// path has no template to reach.
        /// </summary>
        [ReflectionProperty("AttributeRouteInfo", "Template")]
        string AttributeRouteTemplate { get; }

        [ReflectionProperty("RouteValues")]
        System.Collections.Generic.IDictionary<string, string> RouteValues { get; }

        /// <summary>
        /// Typed as a non-generic IEnumerable, so callers receive untyped filter objects.
        /// </summary>
        [ReflectionProperty("FilterDescriptors", "Filter")]
        IEnumerable Filters { get; }
    }
}
