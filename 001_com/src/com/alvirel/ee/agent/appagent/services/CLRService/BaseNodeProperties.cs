/*
 * Lists the node properties that control the ASP.NET Core and HTTP interceptors, and applies a
 * changed value to the matching static setting. AddNodeProperties adds the property names to a
 * caller's set. PropertyChanged takes one of those names with its new text value, so the two
 * methods must name the same properties for every listed one to take effect.
 */
using AlviRel.Agent.Interceptors;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.CLRService
{
    /// <summary>
    /// The node properties the agent's HTTP and ASP.NET Core interceptors read, registered and
    /// applied by the service that listens for node property changes.
    /// </summary>
    internal static class BaseNodeProperties
    {
        /// <summary>
        /// The only property name defined here; the other names are constants of
        /// AspDotNetCoreConfiguration.
        /// </summary>
        private const string Ignore404StackTraceProperty = "ignore-404-stacktrace";

        /// <summary>
        /// Adds to the caller's set, so a name that is already present stays there once.
        /// </summary>
        public static void AddNodeProperties(ADHashSet<string> properties)
        {
            properties.add(AspDotNetCoreConfiguration.NamingControllerActionProperty);
            properties.add(AspDotNetCoreConfiguration.NamingControllerAreaProperty);
            properties.add(AspDotNetCoreConfiguration.LegacyInstrumentationProperty);
            properties.add(AspDotNetCoreConfiguration.InstrumentationNodeProperty);
            properties.add(AspDotNetCoreConfiguration.WeakReferencesProperty);
            properties.add(Ignore404StackTraceProperty);
        }

        /// <summary>
        /// Values that do not parse as a bool leave the switch as it was.
        /// </summary>
        public static void PropertyChanged(string propertyName, string newPropertyValue)
        {
            // One out variable serves all three boolean cases.
            bool enabled;
            // A name that matches no case is ignored.
            switch (propertyName)
            {
                case AspDotNetCoreConfiguration.NamingControllerActionProperty:
                    // bool.TryParse accepts true or false in any letter case, while text such as
                    // "1" or "yes" does not parse.
                    if (bool.TryParse(newPropertyValue, out enabled))
                    {
                        AspDotNetCoreConfiguration.ControllerActionNamingEnabled = enabled;
                    }
                    break;
                case AspDotNetCoreConfiguration.NamingControllerAreaProperty:
                    if (bool.TryParse(newPropertyValue, out enabled))
                    {
                        AspDotNetCoreConfiguration.ControllerAreaNamingEnabled = enabled;
                    }
                    break;
                case AspDotNetCoreConfiguration.LegacyInstrumentationProperty:
                    // These two cases pass the raw text on, so parsing and the handling of bad
                    // values are left to AspDotNetCoreConfiguration.
                    AspDotNetCoreConfiguration.SetLegacyInstrumentationFromProperty(newPropertyValue);
                    break;
                case AspDotNetCoreConfiguration.InstrumentationNodeProperty:
                    AspDotNetCoreConfiguration.SetConfiguredInstrumentationFromProperty(newPropertyValue);
                    break;
                case AspDotNetCoreConfiguration.WeakReferencesProperty:
                    if (bool.TryParse(newPropertyValue, out enabled))
                    {
                        AspDotNetCoreConfiguration.UseWeakReferences = enabled;
                    }
                    break;
                case Ignore404StackTraceProperty:
                    // The raw value goes to HttpConfiguration, which does its own parsing.
                    HttpConfiguration.ParseIgnore404ExceptionNodePropertyValue(newPropertyValue);
                    break;
            }
        }
    }
}
