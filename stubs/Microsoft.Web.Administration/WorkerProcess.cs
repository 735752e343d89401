// Stand-in for IIS's Microsoft.Web.Administration.WorkerProcess. The requests a worker process is
// executing are runtime state of the IIS host, which this stand-in does not have.
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class WorkerProcess : ConfigurationElement
    {
        internal WorkerProcess(XElement element) : base(element)
        {
        }

        public RequestCollection GetRequests(int timeElapsedFilter)
        {
            return new RequestCollection(Enumerable.Empty<Request>());
        }
    }
}
