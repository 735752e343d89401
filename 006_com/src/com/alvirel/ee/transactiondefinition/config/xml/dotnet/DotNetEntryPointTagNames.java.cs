/*
 * Holds tag names for .NET entry-point configuration: six rule element names and six entry-point
 * list names, used as the element names returned by the parsers and generators in this package.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.dotnet {

	internal class DotNetEntryPointTagNames {

		public const string ASP_DOTNET_RULE = "asp-dotnet-rule";
		public const string POCO_RULE = "poco-rule";
		public const string DOTNET_REMOTING_RULE = "dotnet-remoting-rule";
		public const string ASP_DOTNET_WEBSERVICE_RULE = "asp-dotnet-web-service-rule";
		public const string WCF_RULE = "wcf-rule";
		public const string DOTNET_INCOMING_MESSAGE_RULE = "dotnet-incoming-message-rule";


		public const string ASP_DOTNET_ENTRY_POINTS = "asp-dotnet-entry-points";
		/// <summary>
		/// The ASP.NET web-service generator and parser use this list name as their match-rule tag
		/// name.
		/// </summary>
		public const string ASP_DOTNET_WEBSERVICE_ENTRY_POINTS = "asp-dotnet-web-service-entry-points";
		public const string DOTNET_JMS_ENTRY_POINTS = "dotnet-jms-entry-points";
		public const string DOTNET_REMOTING_ENTRY_POINTS = "dotnet-remoting-entry-points";
		public const string POCO_ENTRY_POINTS = "poco-entry-points";
		public const string WCF_ENTRY_POINTS = "wcf-entry-points";
	}
}
