// Stand-in for System.Management.SelectQuery, a WQL SELECT given as text or as class, condition and
// selected properties.
namespace System.Management
{
    public class SelectQuery : ObjectQuery
    {
        public SelectQuery(string queryString) : base(queryString)
        {
        }

        public SelectQuery(string className, string condition, string[] selectedProperties)
            : base("select " + (selectedProperties == null || selectedProperties.Length == 0 ? "*" : string.Join(",", selectedProperties))
                + " from " + className + (string.IsNullOrEmpty(condition) ? string.Empty : " where " + condition))
        {
        }
    }
}
