using System;
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo
{

	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using com.alvirel.ee.util.csspecific.collections;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	/// <summary>
	/// Maps the POJO naming schemes to their hyphenated ids, for example SIMPLE_CLASS_NAME to
	/// "simple-class-name".
	/// </summary>
	internal class POJONamingSchemeTypeHelper
	{

        internal class Fields
        {
            internal string id;

            internal Fields(string id)
            {
                this.id = id;
            }
        }

		/// <summary>
		/// Singleton HashMap that holds all of the properties of the enums.
		/// </summary>
		private static readonly ADMap<POJONamingSchemeType, Fields> fields;

	    static POJONamingSchemeTypeHelper()
	    {
	        fields = new ADHashMap<POJONamingSchemeType, Fields>();

	        fields.put(POJONamingSchemeType.FULLY_QUALIFIED_CLASS_NAME,
					new Fields("fully-qualified-class-name"));
	        fields.put(POJONamingSchemeType.SIMPLE_CLASS_NAME, new Fields("simple-class-name"));
	    }

        /// <summary>
        /// Method will fetch ENUM value for given String value.
        /// </summary>
        public static POJONamingSchemeType? getEnumValue(string input)
        {
            foreach (POJONamingSchemeType type in fields.Keys)
            {
                // Accepts either the id or the enum constant name, ignoring case.
                if(StringOperations.eqIgnoresCase(fields.get(type).id, input) || StringOperations.eqIgnoresCase(EnumHelper.getNameForEnumConstant((int)type, type), input))
				{
					return type;
				}
			}
			throw new System.ArgumentException();
		}

        /// <summary>
        /// Method returns ID to respected Scheme Type.
        /// </summary>
        /// <param name="scheme"> -- Scheme name </param>
        /// <returns> -- ID value for scheme </returns>
        public static string getIDForScheme(string scheme)
        {
            // Expects the enum constant name. An unparsed name makes .Value throw.
            POJONamingSchemeType? type = EnumHelper.getEnum<POJONamingSchemeType>(typeof(POJONamingSchemeType), scheme);

			return fields.get(type.Value).id;
        }

        public static string[] getPropertyNames()
		{
			return new string[0];
		}
	}

}
