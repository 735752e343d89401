/*
 * Entry-point delegate for ASP.NET web services, read from the asp-dotnet-web-service-entry-points
 * tag. It hands the base class a new web-service match rule parser on each call and one naming
 * scheme parser per instance, backed by ASPDotNetWebServiceNamingSchemeMappings. It also installs
 * an ASPDotNetWebServiceTransactionAcceptor, which checks SOAP headers for continuing
 * transactions, bound to the delegate's transaction monitor.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.webservices;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.webservices
{
    public class ASPDotNetWebServiceEntryPointDelegate : ADotNetEntryPointDelegate
    {
        private ASPDotNetWebServiceNamingSchemeParser aspDotNetWebServiceNamingSchemeParser =
            new ASPDotNetWebServiceNamingSchemeParser();

        protected internal override String getEntryPointTagName()
        {
            return "asp-dotnet-web-service-entry-points";
        }

        protected internal override IMatchPointRuleParser getMatchRuleParser()
        {
            return new ASPDotNetWebserviceMatchRuleParser();
        }

        public override INamingSchemeParser getNamingSchemeParser()
        {
            return aspDotNetWebServiceNamingSchemeParser;
        }

        protected internal override void initTransactionAcceptor()
        {
            txAcceptor.set(new ASPDotNetWebServiceTransactionAcceptor(transactionMonitor));
        }
    }
}
