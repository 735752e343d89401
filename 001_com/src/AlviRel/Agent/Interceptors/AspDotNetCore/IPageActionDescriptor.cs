/*
 * Reflection view of the Razor Pages PageActionDescriptor, adding the page's view engine path and
 * area name to the inherited action descriptor members.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    [RuntimeTarget(
        "Microsoft.AspNetCore.Mvc.RazorPages.PageActionDescriptor, Microsoft.AspNetCore.Mvc.RazorPages",
        MinimumSupportedVersion = "2.0")]
    [NugetPackage(
        "Microsoft.AspNetCore.Mvc.RazorPages")]
    public interface IPageActionDescriptor : IActionDescriptor
    {
        string ViewEnginePath { get; }

        string AreaName { get; }
    }
}
