// Stand-in for System.Management.WqlEventQuery, a WQL event query (SELECT * FROM event class [WHERE ...]).
namespace System.Management
{
    public class WqlEventQuery
    {
        public WqlEventQuery(string query)
        {
            QueryString = query;
        }

        public string QueryString { get; }
    }
}
