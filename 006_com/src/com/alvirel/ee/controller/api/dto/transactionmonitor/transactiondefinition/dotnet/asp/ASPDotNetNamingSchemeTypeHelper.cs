/*
 * Keeps a static map, filled by the static constructor, from ASP.NET naming scheme values to an id
 * and property names. URI maps to "uri" with "uri-length" and "segment-length", and
 * ControllerAction maps to "ControllerAction" with none. getEnumValue turns an id into its enum
 * value, and getIDForScheme turns a scheme string into the registered id.
 */
using System;
using com.alvirel.ee.util;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;


namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.asp
{
	internal class ASPDotNetNamingSchemeTypeHelper
	{

		//lint:off
		private static readonly ADMap<ASPDotNetNamingSchemeType, Fields> fields;
		//lint:on

		static ASPDotNetNamingSchemeTypeHelper()
		{
			fields = new ADHashMap<ASPDotNetNamingSchemeType, Fields>();

			fields.put(ASPDotNetNamingSchemeType.URI, new Fields("uri", new string[] {"uri-length", "segment-length"}));
			fields.put(ASPDotNetNamingSchemeType.ControllerAction, new Fields("ControllerAction", new string[] {}));
		}

		public static ASPDotNetNamingSchemeType? getEnumValue(string input)
		{
			// Linear scan with an ordinal, case-sensitive match, so "URI" or null finds no entry
			// and ends in ArgumentException.
			foreach (ASPDotNetNamingSchemeType type in fields.Keys)
			{
				if (fields.get(type).id.Equals(input))
				{
					return type;
				}
			}
			throw new ArgumentException();
		}

		public static string getIDForScheme(string scheme)
		{
			ASPDotNetNamingSchemeType? enumType = EnumHelper.getEnum<ASPDotNetNamingSchemeType>(typeof(ASPDotNetNamingSchemeType), scheme);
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
