/*
 * Holds one internal compile-time constant, the default business-transactions XML document, so
 * only code in this assembly can read it. It is a plain string and is not parsed here. Any reader
 * gets exactly this text, starting with an XML declaration that marks it UTF-8 and ending in a
 * newline. Any change to it has to keep the document well-formed for whatever parses it.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
	/// <summary>
	/// Helps in retrieving a static version of business-transactions.xml
	/// for configuration purposes. Same as how business-transactions.xml file is created in lack of user's choice.
	/// The idea is to write the same into in-memory store instead of a file.
	/// </summary>
	internal class InMemoryTransactionsXMLStoreHelper
	{
		/// <summary>
		/// Six entry-point sections, asp-dotnet, asp-dotnet-web-service, wcf, poco, dotnet-jms and
		/// dotnet-remoting, all enabled. Each holds empty custom and excludes lists and an
		/// automatic-transaction-discovery element with resolution first-entry-point, enabled in
		/// every section except poco. Naming schemes differ: uri with uri-length and segment-length
		/// properties for asp-dotnet, service-name-and-operation-name for asp-dotnet-web-service,
		/// wcf and dotnet-remoting, fully-qualified-class-name for poco and destination-name for
		/// dotnet-jms. Attribute values use single quotes, so the C# literal needs no escaped
		/// double quotes.
		/// </summary>
		internal const string DEFAULT_XML = "<?xml version='1.0' encoding='UTF-8'?>\n" +
		                                    "<business-transactions>\n" +
		                                    "    <asp-dotnet-entry-points enabled='true'>\n" +
		                                    "        <custom>\n" +
		                                    "        </custom>\n" +
		                                    "        <automatic-transaction-discovery enabled='true' resolution='first-entry-point'>\n" +
		                                    "            <excludes>\n" +
		                                    "            </excludes>\n" +
		                                    "            <naming-scheme type='uri'>\n" +
		                                    "                <property name='uri-length' value='first-n-segments'/>\n" +
		                                    "                <property name='segment-length' value='2'/>\n" +
		                                    "            </naming-scheme>\n" +
		                                    "        </automatic-transaction-discovery>\n" +
		                                    "    </asp-dotnet-entry-points>\n" +
		                                    "    <asp-dotnet-web-service-entry-points enabled='true'>\n" +
		                                    "        <custom>\n" +
		                                    "        </custom>\n" +
		                                    "        <automatic-transaction-discovery enabled='true' resolution='first-entry-point'>\n" +
		                                    "            <excludes>\n" +
		                                    "            </excludes>\n" +
		                                    "            <naming-scheme type='service-name-and-operation-name'>\n" +
		                                    "            </naming-scheme>\n" +
		                                    "        </automatic-transaction-discovery>\n" +
		                                    "    </asp-dotnet-web-service-entry-points>\n" +
		                                    "    <wcf-entry-points enabled='true'>\n" +
		                                    "        <custom>\n" +
		                                    "        </custom>\n" +
		                                    "        <automatic-transaction-discovery enabled='true' resolution='first-entry-point'>\n" +
		                                    "            <excludes>\n" +
		                                    "            </excludes>\n" +
		                                    "            <naming-scheme type='service-name-and-operation-name'>\n" +
		                                    "            </naming-scheme>\n" +
		                                    "        </automatic-transaction-discovery>\n" +
		                                    "    </wcf-entry-points>\n" +
		                                    "    <poco-entry-points enabled='true'>\n" +
		                                    "        <custom>\n" +
		                                    "        </custom>\n" +
		                                    "        <automatic-transaction-discovery enabled='false' resolution='first-entry-point'>\n" +
		                                    "            <excludes>\n" +
		                                    "            </excludes>\n" +
		                                    "            <naming-scheme type='fully-qualified-class-name'>\n" +
		                                    "            </naming-scheme>\n" +
		                                    "        </automatic-transaction-discovery>\n" +
		                                    "    </poco-entry-points>\n" +
		                                    "    <dotnet-jms-entry-points enabled='true'>\n" +
		                                    "        <custom>\n" +
		                                    "        </custom>\n" +
		                                    "        <automatic-transaction-discovery enabled='true' resolution='first-entry-point'>\n" +
		                                    "            <excludes>\n" +
		                                    "            </excludes>\n" +
		                                    "            <naming-scheme type='destination-name'>\n" +
		                                    "            </naming-scheme>\n" +
		                                    "        </automatic-transaction-discovery>\n" +
		                                    "    </dotnet-jms-entry-points>\n" +
		                                    "    <dotnet-remoting-entry-points enabled='true'>\n" +
		                                    "        <custom>\n" +
		                                    "        </custom>\n" +
		                                    "        <automatic-transaction-discovery enabled='true' resolution='first-entry-point'>\n" +
		                                    "            <excludes>\n" +
		                                    "            </excludes>\n" +
		                                    "            <naming-scheme type='service-name-and-operation-name'>\n" +
		                                    "            </naming-scheme>\n" +
		                                    "        </automatic-transaction-discovery>\n" +
		                                    "    </dotnet-remoting-entry-points>\n" +
		                                    "</business-transactions>\n";
	}

}
