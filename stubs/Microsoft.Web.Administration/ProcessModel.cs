// Stand-in for IIS's Microsoft.Web.Administration process model: the <processModel>
// of an application pool, with IIS's defaults when an attribute is absent.
using System;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class ProcessModel : ConfigurationElement
    {
        internal ProcessModel(XElement element) : base(element)
        {
        }

        public long MaxProcesses => (long?)Element.Attribute("maxProcesses") ?? 1;

        public ProcessModelIdentityType IdentityType
        {
            get
            {
                ProcessModelIdentityType type;
                return Enum.TryParse((string)Element.Attribute("identityType"), true, out type)
                    ? type
                    : ProcessModelIdentityType.ApplicationPoolIdentity;
            }
        }

        public string UserName => (string)Element.Attribute("userName");
    }
}
