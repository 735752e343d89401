/*
 * Reflection view of MVC's ControllerActionDescriptor, adding controller and action names to the
 * members inherited from IActionDescriptor and bound to the Microsoft.AspNetCore.Mvc.Core assembly
 * from version 2.0.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    [RuntimeTarget(
        "Microsoft.AspNetCore.Mvc.Controllers.ControllerActionDescriptor, Microsoft.AspNetCore.Mvc.Core",
        MinimumSupportedVersion = "2.0")]
    [NugetPackage(
        "Microsoft.AspNetCore.Mvc.Core", Versions = "2.0")]
    [FrameworkReference("Microsoft.AspNetCore.App", Versions = "3.0")]
    public interface IControllerActionDescriptor : IActionDescriptor
    {
        string ControllerName { get; }

        string ActionName { get; }
    }
}
