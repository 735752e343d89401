/*
 * Maps each PropertyMatchType to a lowercase hyphenated id and back, with the same three ids that
 * ParameterMatchTypeHelper uses for ParameterMatchType.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
	using System;
	using com.alvirel.ee.util.csspecific.collections;

    internal class PropertyMatchTypeHelper
	{
		internal class Fields
		{
			internal string id;
			internal Fields(string id)
			{
				this.id = id;
			}
		}

		private static readonly ADMap<PropertyMatchType, Fields> fields;


        static PropertyMatchTypeHelper()
        {
            fields = new ADHashMap<PropertyMatchType, Fields>();
            fields.put(PropertyMatchType.CHECK_FOR_EXISTENCE, new Fields("check-for-existence"));
            fields.put(PropertyMatchType.CHECK_FOR_NON_EXISTENCE, new Fields("check-for-non-existence"));
            fields.put(PropertyMatchType.COMPARE_VALUE, new Fields("compare-value"));
        }

		/// <summary>
		/// Case-sensitive exact match on the id; a null or unknown input throws ArgumentException
		/// whose message includes the input.
		/// </summary>
		public static Nullable<PropertyMatchType> getEnumValue(string input)
		{
			foreach (PropertyMatchType matchType in fields.Keys)
			{
				if (fields.get(matchType).id.Equals(input))
				{
					return matchType;
				}
			}

			throw new System.ArgumentException("Invalid message property type : " + input);
		}

		/// <summary>
		/// A null argument makes .Value throw InvalidOperationException before the map is read.
		/// </summary>
		public static string getStringValue(Nullable<PropertyMatchType> matchType)
		{
			return fields.get(matchType.Value).id;
		}
	}
}
