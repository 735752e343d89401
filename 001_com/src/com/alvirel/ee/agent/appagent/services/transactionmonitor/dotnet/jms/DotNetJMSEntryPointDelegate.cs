/*
 * Entry-point delegate for .NET JMS messages, read from the dotnet-jms-entry-points tag. It gives
 * the base class a new message match rule parser on each call and one naming scheme parser per
 * instance, backed by DotNetJMSNamingSchemeMappings. It also installs a
 * DotNetJMSTransactionAcceptor bound to the delegate's transaction monitor.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.jms;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.jms
{
    public class DotNetJMSEntryPointDelegate : ADotNetEntryPointDelegate
    {
        private DotNetJMSNamingSchemeParser dotNetJMSNamingSchemeParser = new DotNetJMSNamingSchemeParser();

        protected internal override String getEntryPointTagName()
        {
            return "dotnet-jms-entry-points";
        }

        protected internal override IMatchPointRuleParser getMatchRuleParser()
        {
            return new DotNetMessageMatchRuleParser();
        }

        public override INamingSchemeParser getNamingSchemeParser()
        {
            return dotNetJMSNamingSchemeParser;
        }

        protected internal override void initTransactionAcceptor()
        {
            txAcceptor.set(new DotNetJMSTransactionAcceptor(transactionMonitor));
        }
    }
}
