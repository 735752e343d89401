/*
 * Configures ASP.NET web service entry points. It names the configuration tag, supplies the match
 * rule and naming scheme parsers, and installs a web service transaction acceptor. The naming
 * scheme parser is created once per delegate and returned on every call, while a new match rule
 * parser is built on each request.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
	using WebServiceMatchRuleParser = com.alvirel.ee.transactiondefinition.config.xml.webservices.WebServiceMatchRuleParser;
	using ADotNetEntryPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.ADotNetEntryPointDelegate;
	using WebServiceNamingSchemeParser = com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming.WebServiceNamingSchemeParser;
	using INamingSchemeParser = com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.INamingSchemeParser;
	using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
	using LifeCycleManager = com.alvirel.ee.agent.appagent.kernel.LifeCycleManager;
	using IMatchPointRuleParser = com.alvirel.ee.transactiondefinition.config.xml.IMatchPointRuleParser;

	public class WebServiceEntryPointDelegate : ADotNetEntryPointDelegate
	{
		/// <summary>
		/// Shared by all getNamingSchemeParser calls on this delegate instance.
		/// </summary>
		private readonly INamingSchemeParser webServiceNamingSchemeParser = new WebServiceNamingSchemeParser();
		protected internal override string getEntryPointTagName()
		{
			return "asp-dotnet-web-service-entry-points";
		}

		protected internal override IMatchPointRuleParser getMatchRuleParser()
		{
			return new WebServiceMatchRuleParser();
		}

		public override INamingSchemeParser getNamingSchemeParser()
		{
			return webServiceNamingSchemeParser;
		}

		protected internal override void initTransactionAcceptor()
		{
			// There is no null check on the injector here, unlike the interceptor's parameterless
			// constructor, so the injector must exist when this runs.
			txAcceptor.set(new WebServiceTransactionAcceptor((ITransactionMonitor)LifeCycleManager.getInjector().getTransactionMonitorService().getTransactionMonitorInstance()));
		}
	}
}
