/*
 * Holds the business-transaction configuration XML as one process-wide static string, which is
 * read and replaced through a static getter and setter. Neither accessor parses or validates the
 * text. A value passed to the setter, null included, is returned as is by every later getter call
 * until it is set again.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config.xml;

public class InMemoryTransactionsXMLStore
{
    /// <summary>
    /// The default document declares six entry-point families, each enabled, with empty custom and
    /// excludes sections. Automatic discovery is on for every family except poco-entry-points. The
    /// asp-dotnet entry points name by uri with 'uri-length' set to 'first-n-segments' and
    /// 'segment-length' set to 2. The other families use service and operation name, fully
    /// qualified class name, destination name, or simple class and method name.
    /// </summary>
    private static string transactionXML = "<?xml version='1.0' encoding='UTF-8'?>\n" + "<business-transactions>\n" + "    <asp-dotnet-entry-points enabled='true'>\n" + "        <custom>\n" + "        </custom>\n" + "        <automatic-transaction-discovery enabled='true' resolution='first-entry-point'>\n" + "            <excludes>\n" + "            </excludes>\n" + "            <naming-scheme type='uri'>\n" + "                <property name='uri-length' value='first-n-segments'/>\n" + "                <property name='segment-length' value='2'/>\n" + "            </naming-scheme>\n" + "        </automatic-transaction-discovery>\n" + "    </asp-dotnet-entry-points>\n" + "    <asp-dotnet-web-service-entry-points enabled='true'>\n" + "        <custom>\n" + "        </custom>\n" + "        <automatic-transaction-discovery enabled='true' resolution='first-entry-point'>\n" + "            <excludes>\n" + "            </excludes>\n" + "            <naming-scheme type='service-name-and-operation-name'>\n" + "            </naming-scheme>\n" + "        </automatic-transaction-discovery>\n" + "    </asp-dotnet-web-service-entry-points>\n" + "    <wcf-entry-points enabled='true'>\n" + "        <custom>\n" + "        </custom>\n" + "        <automatic-transaction-discovery enabled='true' resolution='first-entry-point'>\n" + "            <excludes>\n" + "            </excludes>\n" + "            <naming-scheme type='service-name-and-operation-name'>\n" + "            </naming-scheme>\n" + "        </automatic-transaction-discovery>\n" + "    </wcf-entry-points>\n" + "    <poco-entry-points enabled='true'>\n" + "        <custom>\n" + "        </custom>\n" + "        <automatic-transaction-discovery enabled='false' resolution='first-entry-point'>\n" + "            <excludes>\n" + "            </excludes>\n" + "            <naming-scheme type='fully-qualified-class-name'>\n" + "            </naming-scheme>\n" + "        </automatic-transaction-discovery>\n" + "    </poco-entry-points>\n" + "    <dotnet-jms-entry-points enabled='true'>\n" + "        <custom>\n" + "        </custom>\n" + "        <automatic-transaction-discovery enabled='true' resolution='first-entry-point'>\n" + "            <excludes>\n" + "            </excludes>\n" + "            <naming-scheme type='destination-name'>\n" + "            </naming-scheme>\n" + "        </automatic-transaction-discovery>\n" + "    </dotnet-jms-entry-points>\n" + "    <dotnet-remoting-entry-points enabled='true'>\n" + "        <custom>\n" + "        </custom>\n" + "        <automatic-transaction-discovery enabled='true' resolution='first-entry-point'>\n" + "            <excludes>\n" + "            </excludes>\n" + "            <naming-scheme type='simple-class-name-and-method-name'>\n" + "            </naming-scheme>\n" + "        </automatic-transaction-discovery>\n" + "    </dotnet-remoting-entry-points>\n" + "</business-transactions>\n";

    /// <returns> the transactionXML </returns>
    public static string getTransactionXML()
    {
        return transactionXML;
    }

    /// <summary>
    /// The parameter shadows the static field, so the assignment qualifies the field with the class
    /// name.
    /// </summary>
    public static void setTransactionXML(string transactionXML)
    {
        InMemoryTransactionsXMLStore.transactionXML = transactionXML;
    }
}
