/*
 * Keeps a static map with one entry, DESTINATION_NAME with id "destination-name". It converts
 * between that id, the enum value, and a scheme string resolved through EnumHelper.
 */
using System;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;


namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.jms
{

	internal class DotNetJMSNamingSchemeTypeHelper
	{

		//lint:off
		private static readonly ADMap<DotNetJMSNamingSchemeType, Fields> fields;
		//lint:on

		static DotNetJMSNamingSchemeTypeHelper()
		{
			fields = new ADHashMap<DotNetJMSNamingSchemeType, Fields>();
			fields.put(DotNetJMSNamingSchemeType.DESTINATION_NAME, new Fields("destination-name"));
		}

		public static DotNetJMSNamingSchemeType? getEnumValue(string input)
		{
			// Exact, case-sensitive id match; any other input, null included, throws
			// ArgumentException.
			foreach (DotNetJMSNamingSchemeType type in fields.Keys)
			{
				if (fields.get(type).id.Equals(input))
				{
					return type;
				}
			}
			throw new ArgumentException();
		}

		public static string[] getPropertyNames(DotNetJMSNamingSchemeType? DotNetJMSNamingSchemeType)
		{
			// Returns null for DESTINATION_NAME, which was registered through the one-argument
			// Fields constructor; a null argument makes .Value throw InvalidOperationException.
			return fields.get(DotNetJMSNamingSchemeType.Value).propertyNames;
		}

		public static string getIDForScheme(string scheme)
		{
			DotNetJMSNamingSchemeType? enumType = EnumHelper.getEnum<DotNetJMSNamingSchemeType>(typeof(DotNetJMSNamingSchemeType), scheme);
			// A null result from EnumHelper.getEnum makes .Value throw InvalidOperationException
			// before the map is read.
			return fields.get(enumType.Value).id;
		}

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
				this.propertyNames = properties;
			}
		}
	}

}
