/*
 * Keeps a static map for ASP.NET web service naming with one entry,
 * SERVICE_NAME_AND_OPERATION_NAME with id "service-name-and-operation-name". getEnumValue maps the
 * id to the enum value, and getIDForScheme maps a scheme string to the id through EnumHelper.
 */
using System;
using com.alvirel.ee.util;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;


namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.webservices
{
	internal class ASPDotNetWebServiceNamingSchemeTypeHelper
	{

		//lint:off
		private static readonly ADMap<ASPDotNetWebServiceNamingSchemeType, Fields> fields;
		//lint:on

		static ASPDotNetWebServiceNamingSchemeTypeHelper()
		{
			fields = new ADHashMap<ASPDotNetWebServiceNamingSchemeType, Fields>();
			fields.put(ASPDotNetWebServiceNamingSchemeType.SERVICE_NAME_AND_OPERATION_NAME, new Fields("service-name-and-operation-name"));
		}

		public static ASPDotNetWebServiceNamingSchemeType? getEnumValue(string input)
		{
			// Case-sensitive exact id match; anything else, null included, throws
			// ArgumentException.
			foreach (ASPDotNetWebServiceNamingSchemeType type in fields.Keys)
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
			// A null result from EnumHelper.getEnum makes .Value throw InvalidOperationException.
			ASPDotNetWebServiceNamingSchemeType? enumType = EnumHelper.getEnum<ASPDotNetWebServiceNamingSchemeType>(typeof(ASPDotNetWebServiceNamingSchemeType), scheme);
			return fields.get(enumType.Value).id;
		}

		public static string[] getPropertyNames()
		{
			// Returns a new empty array each call, so this scheme lists no properties.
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
