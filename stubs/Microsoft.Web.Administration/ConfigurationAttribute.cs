// Stand-in for IIS's Microsoft.Web.Administration.ConfigurationAttribute: a named attribute of a
// configuration element; Value is its text, or null when the element lacks it.
namespace Microsoft.Web.Administration
{
    public sealed class ConfigurationAttribute
    {
        internal ConfigurationAttribute(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
