/*
 * Reflection view of MVC's ResourceInvoker, whose namespace changed at 3.0, that reads the action
 * descriptor and HTTP context through its private _actionContext field.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    [RuntimeTarget(
        "Microsoft.AspNetCore.Mvc.Internal.ResourceInvoker, Microsoft.AspNetCore.Mvc.Core",
        MinimumSupportedVersion = "2.0.0.0",
        MaximumNotSupportedVersion = "3.0.0.0")]
    [RuntimeTarget(
        "Microsoft.AspNetCore.Mvc.Infrastructure.ResourceInvoker, Microsoft.AspNetCore.Mvc.Core",
        MinimumSupportedVersion = "3.0.0.0")]
    [NugetPackage(
        "Microsoft.AspNetCore.Mvc.Core", Versions = "2.0")]
    [FrameworkReference("Microsoft.AspNetCore.App", Versions = "3.0")]
    public interface IResourceInvoker
    {
        /// <summary>
        /// Typed as object rather than IActionDescriptor, so the caller picks which descriptor view
        /// to apply.
        /// </summary>
        [ReflectionProperty("_actionContext", "ActionDescriptor")]
        object ActionDescriptor { get; }

        [ReflectionProperty("_actionContext", "HttpContext")]
        Reflector<object, IHttpContext> HttpContext { get; }
    }
}
