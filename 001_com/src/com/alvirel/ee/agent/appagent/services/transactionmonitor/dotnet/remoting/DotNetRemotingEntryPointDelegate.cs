/*
 * Binds .NET Remoting entry points into the shared .NET entry point delegate. It names the element
 * to read and supplies a new remoting match rule parser on each call, plus one reused naming
 * scheme parser. It also installs a DotNetRemotingTransactionAcceptor built on the inherited
 * transactionMonitor.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.remoting;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.remoting
{
    public class DotNetRemotingEntryPointDelegate : ADotNetEntryPointDelegate
    {
        /// <summary>
        /// One instance per delegate, shared by every getNamingSchemeParser call.
        /// </summary>
        DotNetRemotingNamingSchemeParser dotNetRemotingNamingSchemeParser = new DotNetRemotingNamingSchemeParser();

        protected internal override String getEntryPointTagName()
        {
            return "dotnet-remoting-entry-points";
        }

        protected internal override IMatchPointRuleParser getMatchRuleParser()
        {
            return new DotNetRemotingMatchRuleParser();
        }

        public override INamingSchemeParser getNamingSchemeParser()
        {
            return dotNetRemotingNamingSchemeParser;
        }

        protected internal override void initTransactionAcceptor()
        {
            txAcceptor.set(new DotNetRemotingTransactionAcceptor(transactionMonitor));
        }

        /// <summary>
        /// Replaces the base decision with a constant, so detection for remoting entry points is
        /// never reported as disabled.
        /// </summary>
        public override bool isTransactionDetectionDisabled()
        {
            return false;
        }
    }
}
