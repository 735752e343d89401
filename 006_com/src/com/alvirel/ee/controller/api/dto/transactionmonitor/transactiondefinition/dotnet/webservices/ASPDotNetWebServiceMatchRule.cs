/*
 * Declares a .NET web service match rule type that adds nothing to WebServiceMatchRule beyond its
 * own serialization version constant.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.webservices
{
    using WebServiceMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices.WebServiceMatchRule;

    internal class ASPDotNetWebServiceMatchRule : WebServiceMatchRule
    {
        private const long serialVersionUID = 6677265053565152816L;
    }
}
