// Stand-in for IIS's Microsoft.Web.Administration.ConfigurationElementCollection.
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public sealed class ConfigurationElementCollection : ConfigurationElementCollectionBase<ConfigurationElement>
    {
        /// <summary>
        /// Built from a list of elements handed to it, whereas the IIS class draws its entries from
        /// a configuration section, merging inherited entries with its add, remove and clear
        /// elements.
        /// </summary>
        internal ConfigurationElementCollection(IEnumerable<ConfigurationElement> items) : base(items)
        {
        }
    }
}
