// Stand-in for IIS's Microsoft.Web.Administration.ConfigurationElementCollectionBase: a read-only
// list of configuration elements.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// Unlike IIS's class, it lacks Add, Remove and Clear and is no ConfigurationElement.
    /// </summary>
    public class ConfigurationElementCollectionBase<T> : IEnumerable<T> where T : ConfigurationElement
    {
        private readonly List<T> _items;

        internal ConfigurationElementCollectionBase(IEnumerable<T> items)
        {
            _items = items.ToList();
        }

        public int Count => _items.Count;

        public T this[int index] => _items[index];

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
