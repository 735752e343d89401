/*
 * Supplies the ASP.NET entry-point pieces to the shared delegate base: the config tag name, a
 * fresh match rule parser on each call, one naming scheme parser per instance and an ASP.NET
 * transaction acceptor. The static ASPdotNetMVCUseControllerAction switches the registered ASP.NET
 * delegate between the ControllerAction and uri naming schemes. If that delegate's transaction or
 * discovery config does not exist yet, the scheme waits in a static field, and configure applies
 * it after base configuration.
 */
using System;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.asp;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.asp;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.asp
{
    public class ASPDotNetEntryPointDelegate : ADotNetEntryPointDelegate
    {
        private static readonly ILogger logger =
            new LazyLogger("com.alvirel.ASPDotNetEntryPointDelegate");

        private ASPDotNetNamingSchemeParser aspDotNetNamingSchemeParser = new ASPDotNetNamingSchemeParser();
        /// <summary>
        /// Stays set after configure applies it, so every later configure reapplies it until the
        /// next switch call clears or replaces it.
        /// </summary>
        private static INamingScheme applyNamingSchemeLater = null;

        protected internal override String getEntryPointTagName()
        {
            return "asp-dotnet-entry-points";
        }

        protected internal override IMatchPointRuleParser getMatchRuleParser()
        {
            return new ASPDotNetMatchRuleParser();
        }

        public override INamingSchemeParser getNamingSchemeParser()
        {
            return aspDotNetNamingSchemeParser;
        }

        protected internal override void initTransactionAcceptor()
        {
            txAcceptor.set(new ASPDotNetTransactionAcceptor(transactionMonitor));
        }

        public override void configure(IEntryPointConfiguration configuration)
        {
            // The base configuration runs first, so a pending scheme is set last and wins on the
            // discovery config.
            base.configure(configuration);
            if (applyNamingSchemeLater != null)
            {
                getTransactionConfig().getDiscoveryConfig().setNamingScheme(applyNamingSchemeLater);
            }
        }

        public static void ASPdotNetMVCUseControllerAction(bool use)
        {
            ASPDotNetEntryPointDelegate aspDotNetEntryPointDelegate =
                (ASPDotNetEntryPointDelegate)
                TransactionMonitoringService.getEntryPointDelegate(TransactionEntryPointTypeString.ASP_DOTNET);
            // With no ASP.NET delegate registered the call does nothing, and any pending scheme is
            // kept.
            if (aspDotNetEntryPointDelegate == null)
            {
                return;
            }

            // Cleared before the lookup, so an unresolvable scheme name or a direct apply leaves
            // nothing pending.
            applyNamingSchemeLater = null;

            // true maps to "ControllerAction", false to "uri".
            INamingScheme namingscheme = ASPDotNetNamingSchemeMappings.getNamingScheme(use
                ? "ControllerAction"
                : "uri");
            if (namingscheme == null)
            {
                return;
            }

            if (aspDotNetEntryPointDelegate.getTransactionConfig() != null &&
                aspDotNetEntryPointDelegate.getTransactionConfig().getDiscoveryConfig() != null)
            {
                aspDotNetEntryPointDelegate.getTransactionConfig().getDiscoveryConfig().setNamingScheme(namingscheme);
            }
            else
            {
                applyNamingSchemeLater = namingscheme;
            }
        }
    }
}
