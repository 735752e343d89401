// Stand-in for IIS's Microsoft.Web.Administration.RequestCollection.
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public sealed class RequestCollection : ConfigurationElementCollectionBase<Request>
    {
        internal RequestCollection(IEnumerable<Request> items) : base(items)
        {
        }
    }
}
