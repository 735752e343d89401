/*
 * A POCO entry point interceptor that differs from POCOInterceptor only in its name and
 * description and in always asking the base class to discover a service endpoint, whatever the
 * transformation id.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace AlviRel.Agent.Interceptors
{ 
    public class SepDiscoveryEntryPointInterceptor : POCOInterceptor
    {
        public const string Name = "SEP";

        public override string getName() { return Name; }
        public override string getDescription() { return "SEP Interceptor"; }

        protected internal override bool shouldDiscoverServiceEndPoint(int transformationId)
        {
            return true;
        }
    }
}
