/*
 * Connects POCO entry points to the shared .NET entry point machinery by overriding the base
 * delegate's hooks. The hooks give the element name to read, a new POCOMatchRuleParser on each
 * call, and one reused naming scheme parser. The last hook installs a POCOTransactionAcceptor
 * built around the inherited transactionMonitor.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.poco;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.poco
{
    public class CustomCorrelationEntryPointDelegate : ADotNetEntryPointDelegate
    {
        /// <summary>
        /// Created once with the delegate and returned on every getNamingSchemeParser call, while
        /// the match rule parser is built fresh each time.
        /// </summary>
        private POCONamingSchemeParser pocoNamingSchemeParser = new POCONamingSchemeParser();
        protected internal override String getEntryPointTagName()
        {
            return "poco-entry-points";
        }


        protected internal override IMatchPointRuleParser getMatchRuleParser()
        {
            return new POCOMatchRuleParser();
        }

        public override INamingSchemeParser getNamingSchemeParser()
        {
            return pocoNamingSchemeParser;
        }

        protected internal override void initTransactionAcceptor()
        {
            // The acceptor is handed the monitor the base class already holds, so it must exist
            // before this hook runs.
            txAcceptor.set(new POCOTransactionAcceptor(transactionMonitor));
        }
    }
}
