/*
 * Keeps a static map with one entry, SERVICE_NAME_AND_OPERATION_NAME with id
 * "service-name-and-operation-name". It converts that id to the enum value, and a scheme string
 * resolved through EnumHelper to the id.
 */
using System;
using com.alvirel.ee.util;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;


namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.wcf
{
	internal class WCFNamingSchemeTypeHelper
	{

		//lint:off
		private static readonly ADMap<WCFNamingSchemeType, Fields> fields;
		//lint:on

		static WCFNamingSchemeTypeHelper()
		{
			fields = new ADHashMap<WCFNamingSchemeType, Fields>();
			fields.put(WCFNamingSchemeType.SERVICE_NAME_AND_OPERATION_NAME, new Fields("service-name-and-operation-name"));
		}

		public static WCFNamingSchemeType? getEnumValue(string input)
		{
			// Case-sensitive exact match; no match, or null input, throws ArgumentException.
			foreach (WCFNamingSchemeType type in fields.Keys)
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
			WCFNamingSchemeType? enumType = EnumHelper.getEnum<WCFNamingSchemeType>(typeof(WCFNamingSchemeType), scheme);
			return fields.get(enumType.Value).id;
		}

		public static string[] getPropertyNames()
		{
			// A fresh empty array per call: this scheme has no properties.
			return new string[] {};
		}

		internal class Fields
		{
			internal string id;

			internal Fields(string id)
			{
				this.id = id;
			}
		}
	}

}
