/*
 * Classifies an MVC resource invoker's action descriptor as controller-based or Razor Pages-based
 * by its type name, and wraps the descriptor in a typed reflector. The first matching descriptor
 * type is cached in a static field, after which checks compare Type objects instead of strings.
 * The Get methods do no kind check of their own, so they rely on the matching Is method having
 * returned true for the same invoker.
 */
using System;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Common.Utilities.Reflection;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    public static class ResourceInvokerExtensions
    {
        private const string ControllerActionDescriptorTypeName =
            "Microsoft.AspNetCore.Mvc.Controllers.ControllerActionDescriptor";
        private static Type ControllerActionDescriptorType = null;
        
        /// <summary>
        /// Until a match has been seen, every call compares full type names. Once the type is
        /// cached, only that exact type matches, not its subclasses. A null descriptor counts as
        /// not controller-based.
        /// </summary>
        public static bool IsControllerBased(this IResourceInvoker resourceInvoker)
        {
            var actionDescriptor = resourceInvoker.ActionDescriptor;
            if (actionDescriptor == null) return false;
            var actionDescriptorType = actionDescriptor.GetType();
            if (ControllerActionDescriptorType == null)
            {
                if (actionDescriptorType.FullName == ControllerActionDescriptorTypeName)
                {
                    ControllerActionDescriptorType = actionDescriptorType;
                    return true;
                }
                return false;
            }

            return actionDescriptorType == ControllerActionDescriptorType;
        }

        //Assuming this is a ControllerActionDescriptor
        private static ReflectorActivator<object, IControllerActionDescriptor> _controllerActionDescriptorActivator =
            new ReflectorActivator<object, IControllerActionDescriptor>(AspDotNetCoreConfiguration.GetReflectorType); 
        
        /// <summary>
        /// Wraps ActionDescriptor without any type or null check.
        /// </summary>
        public static Reflector<object, IControllerActionDescriptor> GetControllerActionDescriptor(this Reflector<object,IResourceInvoker> resourceInvokerReflector)
        {
            var actionDescriptor = resourceInvokerReflector.Wrapper.ActionDescriptor;
            return _controllerActionDescriptorActivator.New(actionDescriptor);
        }
        
        private const string PageActionDescriptorTypeName = "Microsoft.AspNetCore.Mvc.RazorPages.PageActionDescriptor";
        private const string CompiledPageActionDescriptorTypeName = "Microsoft.AspNetCore.Mvc.RazorPages.CompiledPageActionDescriptor";
        private static Type PageActionDescriptorType;
        /// <summary>
        /// For a CompiledPageActionDescriptor, the cached type is its base type rather than the
        /// type itself. After caching, checks use IsAssignableFrom, so subclasses of the cached
        /// type also match. A null descriptor returns false.
        /// </summary>
        public static bool IsRazorPagesBased(this Reflector<object,IResourceInvoker>  resourceInvokerReflector)
        {
            var actionDescriptor = resourceInvokerReflector.Wrapper.ActionDescriptor;
            if (actionDescriptor == null) 
                return false;
            var actionDescriptorType = actionDescriptor.GetType();
            if (PageActionDescriptorType == null)
            {
                if (actionDescriptorType.FullName == PageActionDescriptorTypeName)
                {
                    PageActionDescriptorType = actionDescriptorType;
                    return true;
                }
                if (actionDescriptorType.FullName == CompiledPageActionDescriptorTypeName)
                {
                    PageActionDescriptorType = actionDescriptorType.BaseType;
                    return true;
                }
                return false;
            }

            return PageActionDescriptorType.IsAssignableFrom(actionDescriptorType);
        }

        private static ReflectorActivator<object, IPageActionDescriptor> _pageActionDescriptorActivator =
            new ReflectorActivator<object, IPageActionDescriptor>(AspDotNetCoreConfiguration.GetReflectorType); 
        
        /// <summary>
        /// Like GetControllerActionDescriptor, this wraps the descriptor unchecked, so it relies on
        /// IsRazorPagesBased having returned true for the same invoker.
        /// </summary>
        public static Reflector<object, IPageActionDescriptor> GetPageActionDescriptor(this Reflector<object,IResourceInvoker> resourceInvokerReflector)
        {
            var actionDescriptor = resourceInvokerReflector.Wrapper.ActionDescriptor;
            return _pageActionDescriptorActivator.New(actionDescriptor);
        }
    }
}
