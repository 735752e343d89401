/*
 * Keeps a static map with one entry, SIMPLE_CLASS_NAME_AND_METHOD_NAME with id
 * "simple-class-name-and-method-name". getEnumValue maps that id back to the enum value, and
 * getIDForScheme maps a scheme string to it through EnumHelper.
 */
using System;
using com.alvirel.ee.util;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;


namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.remoting
{
	internal class DotNetRemotingNamingSchemeTypeHelper
	{

		//lint:off
		private static readonly ADMap<DotNetRemotingNamingSchemeType, Fields> fields;
		//lint:on

		static DotNetRemotingNamingSchemeTypeHelper()
		{
			fields = new ADHashMap<DotNetRemotingNamingSchemeType, Fields>();
			fields.put(DotNetRemotingNamingSchemeType.SIMPLE_CLASS_NAME_AND_METHOD_NAME, new Fields("simple-class-name-and-method-name"));
		}

		public static DotNetRemotingNamingSchemeType? getEnumValue(string input)
		{
			// Ordinal, case-sensitive scan; an unknown or null id throws ArgumentException.
			foreach (DotNetRemotingNamingSchemeType type in fields.Keys)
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
			// A null result from EnumHelper.getEnum makes .Value throw InvalidOperationException
			// before the map is read.
			DotNetRemotingNamingSchemeType? enumType = EnumHelper.getEnum<DotNetRemotingNamingSchemeType>(typeof(DotNetRemotingNamingSchemeType), scheme);
			return fields.get(enumType.Value).id;
		}

		public static string[] getPropertyNames()
		{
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
