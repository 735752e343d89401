// Stand-in for IIS's Microsoft.Web.Administration.ConfigurationElement: one element of an IIS
// configuration file.
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public class ConfigurationElement
    {
        internal ConfigurationElement(XElement element)
        {
            Element = element ?? new XElement("empty");
        }

        internal XElement Element { get; }

        public ConfigurationAttribute GetAttribute(string attributeName)
        {
            return new ConfigurationAttribute(attributeName, (string)Element.Attribute(attributeName));
        }

        /// <summary>
        /// The element's "add" entries.
        /// </summary>
        public ConfigurationElementCollection GetCollection()
        {
            return new ConfigurationElementCollection(Element.Elements("add").Select(e => new ConfigurationElement(e)));
        }
    }
}
