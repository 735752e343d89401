/*
 * Translates web service naming schemes between enum values and hyphenated text ids using a static
 * table of nine entries, built once by the static constructor. getEnumValue accepts either the id
 * or the enum constant's name, ignoring case. getIDForScheme goes from a scheme name through
 * EnumHelper to the id, and getPropertyNames reports no properties.
 */
using System;
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices
{

	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using com.alvirel.ee.util.csspecific.collections;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	internal class WebServiceNamingSchemeTypeHelper
	{

        internal class Fields
        {
            internal string id;

            internal Fields(string id)
            {
                this.id = id;
            }
        }

        private static readonly ADMap<WebServiceNamingSchemeType, Fields> fields;

	    static WebServiceNamingSchemeTypeHelper()
	    {
	        //Singleton HashMap that holds all the properties of Enum.
	        fields = new ADHashMap<WebServiceNamingSchemeType, Fields>();

	        fields.put(WebServiceNamingSchemeType.SERVICE_NAME, new Fields("service-name"));
	        fields.put(WebServiceNamingSchemeType.PORT_NAME, new Fields("port-name"));
	        fields.put(WebServiceNamingSchemeType.OPERATION_NAME, new Fields("operation-name"));
	        fields.put(WebServiceNamingSchemeType.ENDPOINT_INTERFACE_NAME, new Fields("endpoint-interface-name"));
            // The ids do not always mirror the constant names: PORT_NAME_AND_OPERATION_NAME_SCHEME
            // maps to "port-name-and-operation-name", without the scheme suffix.
            fields.put(WebServiceNamingSchemeType.SERVICE_NAME_AND_PORT_NAME, new Fields("service-name-and-port-name"));
            fields.put(WebServiceNamingSchemeType.PORT_NAME_AND_OPERATION_NAME_SCHEME, new Fields("port-name-and-operation-name"));
            fields.put(WebServiceNamingSchemeType.SERVICE_PORT_AND_OPERATION_NAME, new Fields("service-port-and-operation-name"));
            fields.put(WebServiceNamingSchemeType.SERVICE_NAME_AND_OPERATION_NAME, new Fields("service-name-and-operation-name"));
            fields.put(WebServiceNamingSchemeType.SERVICE_URL_NAME, new Fields("service-url-name"));
	    }

        /// <summary>
        /// Method will fetch ENUM value for given String value.
        /// </summary>
        public static WebServiceNamingSchemeType? getEnumValue(string input)
        {
            foreach (WebServiceNamingSchemeType type in fields.Keys)
            {
                // Each entry is tested twice, once against its id and once against the name
                // EnumHelper gives for the constant, both ignoring case, so "Service-Name" matches
                // SERVICE_NAME through its id.
                if(StringOperations.eqIgnoresCase(fields.get(type).id, input) ||
						StringOperations.eqIgnoresCase(EnumHelper.getNameForEnumConstant((int)type, type), input))
				{
					return type;
				}
			}
			// Reached when no entry matches; the exception carries no message naming the input.
			throw new System.ArgumentException();
		}

        /// <summary>
        /// Method returns ID to respected Scheme Type.
        /// </summary>
        /// <param name="scheme"> -- Scheme name </param>
        /// <returns> -- ID value for scheme </returns>
        public static string getIDForScheme(string scheme)
        {
            WebServiceNamingSchemeType? type = EnumHelper.getEnum<WebServiceNamingSchemeType>(typeof(WebServiceNamingSchemeType), scheme);

			// .Value throws InvalidOperationException if EnumHelper yields no value for the
			// scheme.
			return fields.get(type.Value).id;
        }

        public static string[] getPropertyNames()
		{
			// Always returns a new, empty array.
			return new string[0];
		}

	}

}
