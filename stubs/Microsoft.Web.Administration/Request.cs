// Stand-in for IIS's Microsoft.Web.Administration.Request: a request a worker process executes.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class Request : ConfigurationElement
    {
        internal Request(XElement element) : base(element)
        {
        }

        public string Url => (string)Element.Attribute("url");

        public string Verb => (string)Element.Attribute("verb");

        public int TimeElapsed => (int?)Element.Attribute("timeElapsed") ?? 0;
    }
}
