// Stand-in for IIS's Microsoft.Web.Administration.ApplicationPoolCollection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class ApplicationPoolCollection : ConfigurationElementCollectionBase<ApplicationPool>
    {
        internal ApplicationPoolCollection(IEnumerable<ApplicationPool> items) : base(items)
        {
        }

        /// <summary>
        /// The pool of that name, ignoring case, or null.
        /// </summary>
        public ApplicationPool this[string name] =>
            this.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
    }
}
