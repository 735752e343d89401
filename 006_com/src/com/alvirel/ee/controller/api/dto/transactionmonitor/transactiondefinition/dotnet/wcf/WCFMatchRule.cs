/*
 * WebServiceMatchRule subtype that adds an array of name-value rule properties. The setter keeps
 * the caller's array reference and the getter returns it; the array is null until set.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.wcf
{
	internal class WCFMatchRule : WebServiceMatchRule
	{
		private const long serialVersionUID = 4976733676794586831L;

		private NameValuePair[] ruleProperties;

		public WCFMatchRule() : base()
		{
		}

		public void setRuleProperties(NameValuePair[] ruleProperties)
		{
			this.ruleProperties = ruleProperties;
		}

		public NameValuePair[] getRuleProperties()
		{
			return ruleProperties;
		}
	}

}
