// Stand-in for System.Management.ManagementBaseObject, a WMI object (instance or event) with its properties.
// Asking for a property the object does not have throws, as WMI's "Not found".
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementBaseObject : IDisposable
    {
        private readonly Lazy<IDictionary<string, object>> _properties;

        internal ManagementBaseObject(Func<IDictionary<string, object>> properties)
        {
            _properties = new Lazy<IDictionary<string, object>>(properties);
        }

        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(this); }
        }

        public object GetPropertyValue(string propertyName)
        {
            object value;
            if (!_properties.Value.TryGetValue(propertyName, out value))
            {
                throw new ManagementException("Not found");
            }
            return value;
        }

        public void Dispose()
        {
        }
    }
}
