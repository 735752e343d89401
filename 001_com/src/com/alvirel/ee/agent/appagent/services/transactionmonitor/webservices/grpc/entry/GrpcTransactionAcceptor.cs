/*
 * Accepts gRPC calls as web-service entry transactions and names each one as service name, a slash
 * and operation name, so helloworld.Greeter and SayHello give helloworld.Greeter/SayHello. Both
 * naming overloads lead to that form, so configured naming schemes and discovery settings do not
 * change it. The entry-point type is reported as ASP.NET web service.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.grpc.entry
{

    internal class GrpcTransactionAcceptor : WebServiceTransactionAcceptor
    {

        /// <summary>
        /// Uses the base constructor without a naming configuration, since the name is built here
        /// in any case.
        /// </summary>
        internal GrpcTransactionAcceptor(TransactionMonitoringService transactionMonitoringService) : base(transactionMonitoringService.getTransactionMonitorInstance())
        { }

        protected internal override string getNameFromConfiguredNamingScheme(IMatchPointPayload matchPointPayload, IConfigHolder configHolder)
        {
            return ((SOAPPayload)matchPointPayload).getWebServiceName() + "/" + ((SOAPPayload)matchPointPayload).getOperationName();
        }

        public override string getNameFromConfiguredNamingScheme(IMatchPointPayload matchPointPayload, controller.api.dto.transactionmonitor.transactiondefinition.DiscoveryNamingConfig discoveryConfig, IEntryPointDelegate entryPointDelegate, bool btExcludeEarly)
        {
            return getNameFromConfiguredNamingScheme(matchPointPayload, null);
        }

        protected internal override string getTransactionEntryPointType()
        {
            return TransactionEntryPointTypeString.ASP_DOTNET_WEB_SERVICE;
        }


    }

}
