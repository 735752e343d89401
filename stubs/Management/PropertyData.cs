// Stand-in for System.Management.PropertyData, one property of a WMI object.
namespace System.Management
{
    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
