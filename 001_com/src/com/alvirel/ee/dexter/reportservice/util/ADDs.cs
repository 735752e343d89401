/*
 * Static factory for ApplicationDiagnosticData. The four-argument overload creates the object and
 * sets its type, name, summary and unique key. Each of the two longer overloads calls it first and
 * then adds either config entities plus a details byte array, or meta info converted from an ADMap
 * through NameValuePair.convertMap.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.dexter.reportservice.util
{

    public class ADDs
    {

        public static ApplicationDiagnosticData createAppDiagnosticData(string key, string addName, string addSummary, ApplicationDiagnosticDataType? type, EntityDefinition[] entityDefinitions, byte[] details)
        {
            // Nothing is checked here, and whatever is passed, null included, goes straight to the
            // setters.
            ApplicationDiagnosticData addd = createAppDiagnosticData(key, addName, addSummary, type);
            addd.setConfigEntities(entityDefinitions);
            addd.setDetails(details);
            return addd;
        }

        public static ApplicationDiagnosticData createAppDiagnosticData(string key, string addName, string addSummary, ApplicationDiagnosticDataType? type, ADMap<string, string> metaInfo)
        {
            ApplicationDiagnosticData addd = createAppDiagnosticData(key, addName, addSummary, type);
            addd.setMetaInfo(NameValuePair.convertMap(metaInfo));
            return addd;
        }

        public static ApplicationDiagnosticData createAppDiagnosticData(string key, string addName, string addSummary, ApplicationDiagnosticDataType? type)
        {
            ApplicationDiagnosticData addd = new ApplicationDiagnosticData();
            addd.setDiagnosticType(type);
            addd.setName(addName);
            addd.setSummary(addSummary);
            addd.setUniqueKey(key);
            return addd;
        }
    }

}
