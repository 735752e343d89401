// Stand-in for IIS's Microsoft.Web.Administration.VirtualDirectory: a <virtualDirectory> of an
// application.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class VirtualDirectory : ConfigurationElement
    {
        internal VirtualDirectory(XElement element) : base(element)
        {
        }

        public string Path => (string)Element.Attribute("path");

        public string PhysicalPath => (string)Element.Attribute("physicalPath");
    }
}
