// Stand-in for IIS's Microsoft.Web.Administration.ApplicationPool: an application pool of
// applicationHost.config. Its worker processes are runtime state of the IIS host, which this
// stand-in does not have, so the list is empty.
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class ApplicationPool : ConfigurationElement
    {
        internal ApplicationPool(XElement element) : base(element)
        {
            ProcessModel = new ProcessModel(element.Element("processModel"));
            WorkerProcesses = new ConfigurationElementCollectionBase<WorkerProcess>(Enumerable.Empty<WorkerProcess>());
        }

        public string Name => (string)Element.Attribute("name");

        public ProcessModel ProcessModel { get; }

        public ConfigurationElementCollectionBase<WorkerProcess> WorkerProcesses { get; }
    }
}
