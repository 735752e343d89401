// Stand-in for System.Management.PropertyDataCollection, the properties of a WMI object by name.
namespace System.Management
{
    public class PropertyDataCollection
    {
        private readonly ManagementBaseObject _owner;

        internal PropertyDataCollection(ManagementBaseObject owner)
        {
            _owner = owner;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(_owner.GetPropertyValue(propertyName)); }
        }
    }
}
