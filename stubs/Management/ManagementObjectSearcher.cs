// Stand-in for System.Management.ManagementObjectSearcher, which runs a WQL query in a namespace (root\cimv2
// when none is given). Each Get reads the machine anew.
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ManagementScope _scope;
        private readonly ObjectQuery _query;

        public ManagementObjectSearcher(string queryString) : this(new ObjectQuery(queryString))
        {
        }

        public ManagementObjectSearcher(ObjectQuery query) : this(null, query)
        {
        }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            _scope = scope;
            _query = query;
        }

        public ManagementObjectCollection Get()
        {
            _scope?.Connect();
            WqlQuery query = WqlQuery.Parse(_query.QueryString);
            var found = new List<ManagementBaseObject>();
            // The scope is only connected here, and the instances come from LocalMachine by class
            // name alone; System.Management instead queries the machine and namespace the scope
            // names.
            foreach (IDictionary<string, object> instance in LocalMachine.Instances(query.ClassName))
            {
                if (query.Matches(instance))
                {
                    IDictionary<string, object> selected = query.Select(instance);
                    found.Add(new ManagementObject(() => selected));
                }
            }
            return new ManagementObjectCollection(found);
        }

        public void Dispose()
        {
        }
    }
}
