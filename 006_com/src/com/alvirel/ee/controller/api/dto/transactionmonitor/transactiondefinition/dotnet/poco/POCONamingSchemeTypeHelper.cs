/*
 * Keeps a static map with one entry, SIMPLE_CLASS_NAME_AND_METHOD_NAME with id
 * "simple-class-name-and-method-name". The map turns an id into the enum value, and a scheme
 * string resolved through EnumHelper into its id.
 */
using System;
using com.alvirel.ee.util;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;


namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco
{
	internal class POCONamingSchemeTypeHelper
	{

		//lint:off
		private static readonly ADMap<POCONamingSchemeType, Fields> fields;
		//lint:on

		static POCONamingSchemeTypeHelper()
		{
			fields = new ADHashMap<POCONamingSchemeType, Fields>();
			fields.put(POCONamingSchemeType.SIMPLE_CLASS_NAME_AND_METHOD_NAME, new Fields("simple-class-name-and-method-name"));
		}

		public static POCONamingSchemeType? getEnumValue(string input)
		{
			// Exact, case-sensitive comparison; unmatched or null input throws ArgumentException.
			foreach (POCONamingSchemeType type in fields.Keys)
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
			POCONamingSchemeType? enumType = EnumHelper.getEnum<POCONamingSchemeType>(typeof(POCONamingSchemeType), scheme);
			return fields.get(enumType.Value).id;
		}

		public static string[] getPropertyNames()
		{
			// Allocates a new empty array on each call, so this scheme reports no properties and
			// no caller shares the array.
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
