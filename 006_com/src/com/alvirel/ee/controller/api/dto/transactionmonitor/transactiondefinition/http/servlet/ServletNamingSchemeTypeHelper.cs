/*
 * Maps each ServletNamingSchemeType to a hyphenated id and, for some schemes, the names of the
 * extra properties that scheme needs. Lookups go both ways: from an id string to the enum, and
 * from an enum constant's name to its id.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet
{
	using System;
	using com.alvirel.ee.util.csspecific.collections;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

    internal class ServletNamingSchemeTypeHelper
	{

		/// <summary>
		/// propertyNames stays null when the single-argument constructor is used.
		/// </summary>
		protected internal class Fields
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

		protected internal static readonly ADMap<ServletNamingSchemeType, Fields> fields;

		/// <summary>
		/// Scans all keys and compares ids without regard to case through
		/// StringOperations.eqIgnoresCase; with no match it throws ArgumentException without a
		/// message.
		/// </summary>
		public static Nullable<ServletNamingSchemeType> getEnumValue(string input)
		{
			foreach (ServletNamingSchemeType servletNamingSchemeType in fields.Keys)
			{
				if (StringOperations.eqIgnoresCase(fields.get(servletNamingSchemeType).id, input))
				{
					return servletNamingSchemeType;
				}
			}
			throw new System.ArgumentException();
		}

		/// <summary>
		/// scheme is resolved by EnumHelper.getEnum rather than by id; if that yields no value,
		/// .Value throws InvalidOperationException.
		/// </summary>
		public static string getIDForScheme(string scheme)
		{
			Nullable<ServletNamingSchemeType> schemeType = EnumHelper.getEnum<ServletNamingSchemeType>(typeof(ServletNamingSchemeType), scheme);
			return fields.get(schemeType.Value).id;
		}

        /// <summary>
        /// URI needs two properties, parameter value and cookie value one each, and the three
        /// name-based schemes none.
        /// </summary>
        static ServletNamingSchemeTypeHelper()
        {
            fields = new ADHashMap<ServletNamingSchemeType, Fields>();
            fields.put(ServletNamingSchemeType.FULLY_QUALIFIED_CLASS_NAME, new Fields("fully-qualified-class-name"));
            fields.put(ServletNamingSchemeType.SIMPLE_CLASS_NAME, new Fields("simple-class-name"));
            fields.put(ServletNamingSchemeType.SERVLET_NAME, new Fields("servlet-name"));
            fields.put(ServletNamingSchemeType.URI, new Fields("uri", new string[]{"uri-length", "segment-length"}));
            fields.put(ServletNamingSchemeType.PARAMETER_VALUE, new Fields("parameter-value", new string[]{"parameter-name"}));
            fields.put(ServletNamingSchemeType.COOKIE_VALUE, new Fields("cookie-value", new string[]{"cookie-name"}));
        }
    }
}
