/*
 * POJOMatchRule subtype with its own serialVersionUID. Both constructors pass straight to the
 * matching base constructors, so the match type, class match and method matches are handled in
 * POJOMatchRule.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;


namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco
{
	internal class POCOMatchRule : POJOMatchRule
	{
		private const long serialVersionUID = 2154805662008849759L;

		public POCOMatchRule(POJOMatchType? matchClassType, StringMatch classMatch, StringMatch[] methodMatch) : base(matchClassType, classMatch, methodMatch)
		{
		}

		public POCOMatchRule() : base()
		{
		}
	}

}
