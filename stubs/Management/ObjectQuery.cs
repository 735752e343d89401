// Stand-in for System.Management.ObjectQuery, a WQL data query (SELECT ... FROM class [WHERE ...]).
namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string query)
        {
            QueryString = query;
        }

        public string QueryString { get; }
    }
}
