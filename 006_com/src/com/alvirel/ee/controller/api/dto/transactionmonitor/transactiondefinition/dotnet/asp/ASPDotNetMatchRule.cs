/*
 * ServletMatchRule subtype whose only addition is a ToString that wraps the base text, so a base
 * text of X becomes "ASPDOTNET Rule [X]".
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using System.Text;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.asp
{

	internal class ASPDotNetMatchRule : ServletMatchRule
	{

		private const long serialVersionUID = 5651812970540878111L;

		public ASPDotNetMatchRule() : base()
		{
		}

		public override string ToString()
		{
			StringBuilder b = new StringBuilder();

			b.Append("ASPDOTNET Rule [").Append(base.ToString()).Append("]");

			return b.ToString();
		}
	}

}
