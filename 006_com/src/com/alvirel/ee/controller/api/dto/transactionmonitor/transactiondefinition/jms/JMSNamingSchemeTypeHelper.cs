/*
 * Maps each JMSNamingSchemeType to a hyphenated id and, for the property-based schemes, the
 * property names the scheme requires.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
	using System;
	using com.alvirel.ee.util.csspecific.collections;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

    internal class JMSNamingSchemeTypeHelper
	{

		internal class Fields
		{
			internal string id;
			internal string[] propertyNames;
			internal Fields(string id)
			{
				this.id = id;
			}
			internal Fields(string id, string[] properties)
			{
				this.id = id;
				propertyNames = properties;
			}
		}

		private static readonly ADMap<JMSNamingSchemeType, Fields> fields;

		/// <summary>
		/// A key matches when the input equals either its id or the enum constant's name from
		/// EnumHelper.getNameForEnumConstant, both compared without regard to case; otherwise
		/// ArgumentException is thrown.
		/// </summary>
		public static Nullable<JMSNamingSchemeType> getEnumValue(string input)
		{
			foreach (JMSNamingSchemeType jmsNamingSchemeType in fields.Keys)
			{
				if (StringOperations.eqIgnoresCase(fields.get(jmsNamingSchemeType).id, input) || StringOperations.eqIgnoresCase(EnumHelper.getNameForEnumConstant((int)jmsNamingSchemeType, jmsNamingSchemeType), input))
				{
					return jmsNamingSchemeType;
				}
			}
			throw new System.ArgumentException();
		}

		/// <summary>
		/// Returns null for DESTINATION_NAME and CORRELATION_ID, which were registered without
		/// property names; a null argument makes .Value throw InvalidOperationException.
		/// </summary>
		public static string[] getPropertyNames(Nullable<JMSNamingSchemeType> jmsNamingSchemeType)
		{
			return fields.get(jmsNamingSchemeType.Value).propertyNames;
		}

		/// <summary>
		/// Converts an enum constant name to its id through EnumHelper.getEnum; a null result makes
		/// .Value throw InvalidOperationException.
		/// </summary>
		public static string getIDForScheme(string scheme)
		{
			Nullable<JMSNamingSchemeType> schemeType = EnumHelper.getEnum<JMSNamingSchemeType>(typeof(JMSNamingSchemeType), scheme);
			return fields.get(schemeType.Value).id;
		}

        /// <summary>
        /// Both property schemes require the single "property-name" entry.
        /// </summary>
        static JMSNamingSchemeTypeHelper()
        {
            fields = new ADHashMap<JMSNamingSchemeType, Fields>();
            fields.put(JMSNamingSchemeType.DESTINATION_NAME, new Fields("destination-name"));
            fields.put(JMSNamingSchemeType.MESSAGE_PROPERTY, new Fields("message-property", new string[]{ "property-name" }));
            fields.put(JMSNamingSchemeType.MAP_MESSAGE_PROPERTY, new Fields("map-message-property", new string[]{ "property-name" }));
            fields.put(JMSNamingSchemeType.CORRELATION_ID, new Fields("correlation-id"));
        }
    }
}
