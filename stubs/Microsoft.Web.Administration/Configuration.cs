// Stand-in for IIS's Microsoft.Web.Administration.Configuration: the configuration seen by one
// application, its web.config first and then applicationHost.config.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class Configuration
    {
        private readonly IList<XDocument> _documents;

        internal Configuration(IList<XDocument> documents)
        {
            _documents = documents;
        }

        /// <summary>
        /// The section at a path such as "system.webServer/handlers" in the first file that has it;
        /// an empty element when none has it.
        /// </summary>
        public ConfigurationElement GetSection(string sectionPath)
        {
            foreach (XDocument document in _documents)
            {
                XElement element = document.Root;
                foreach (string name in sectionPath.Split('/'))
                {
                    element = element?.Element(name);
                }
                if (element != null)
                {
                    return new ConfigurationElement(element);
                }
            }
            return new ConfigurationElement(null);
        }
    }
}
