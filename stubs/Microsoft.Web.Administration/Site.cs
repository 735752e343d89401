// Stand-in for IIS's Microsoft.Web.Administration.Site: a <site> of applicationHost.config.
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class Site : ConfigurationElement
    {
        internal Site(XElement element, ServerManager serverManager) : base(element)
        {
            string defaultPool = (string)element.Element("applicationDefaults")?.Attribute("applicationPool")
                ?? (string)serverManager.ApplicationHost.Root?.Element("system.applicationHost")?.Element("sites")
                    ?.Element("applicationDefaults")?.Attribute("applicationPool")
                ?? "DefaultAppPool";
            Applications = new ConfigurationElementCollectionBase<Application>(
                element.Elements("application").Select(e => new Application(e, defaultPool, serverManager)));
        }

        /// <summary>
        /// The name is read-only here, while IIS's Site.Name can also be set.
        /// </summary>
        public string Name => (string)Element.Attribute("name");

        public ConfigurationElementCollectionBase<Application> Applications { get; }
    }
}
