/*
 * POJOMatchRule subtype with its own serialVersionUID. Its two constructors forward unchanged to
 * the base no-argument and three-argument constructors.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;


namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.remoting
{
	internal class DotNetRemotingMatchRule : POJOMatchRule
	{
		private const long serialVersionUID = 7684662647535284257L;

		public DotNetRemotingMatchRule() : base()
		{
		}

		public DotNetRemotingMatchRule(POJOMatchType? matchClassType, StringMatch classMatch, StringMatch[] methodMatch) : base(matchClassType, classMatch, methodMatch)
		{
		}
	}

}
