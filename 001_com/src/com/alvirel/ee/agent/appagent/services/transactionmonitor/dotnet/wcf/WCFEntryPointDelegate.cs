/*
 * Connects WCF entry points to the shared .NET entry point delegate. It supplies the element name,
 * a new WCFMatchRuleParser on each call, and one reused naming scheme parser. It also installs a
 * WCFTransactionAcceptor built on the inherited transactionMonitor.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.wcf;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.wcf
{
    public class WCFEntryPointDelegate : ADotNetEntryPointDelegate
    {
        /// <summary>
        /// Created once per delegate and reused, while the match rule parser is created on every
        /// call.
        /// </summary>
        private WCFNamingSchemeParser wcfNamingSchemeParser = new WCFNamingSchemeParser();
        protected internal override String getEntryPointTagName()
        {
            return "wcf-entry-points";
        }

        protected internal override IMatchPointRuleParser getMatchRuleParser()
        {
            return new WCFMatchRuleParser();
        }

        public override INamingSchemeParser getNamingSchemeParser()
        {
            return wcfNamingSchemeParser;
        }

        protected internal override void initTransactionAcceptor()
        {
            // The acceptor builds its own WCFRuleMatcher from the same monitor.
            txAcceptor.set(new WCFTransactionAcceptor(transactionMonitor));
        }
    }
}
