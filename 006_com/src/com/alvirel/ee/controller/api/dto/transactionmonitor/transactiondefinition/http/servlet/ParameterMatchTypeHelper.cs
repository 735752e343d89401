/*
 * Maps each ParameterMatchType to a lowercase hyphenated id and back, using a map filled once in
 * the static constructor.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet
{
	using System;
	using com.alvirel.ee.util.csspecific.collections;

    internal class ParameterMatchTypeHelper
	{
		internal class Fields
		{
			internal string id;
			internal Fields(string id)
			{
				this.id = id;
			}
		}

		private static readonly ADMap<ParameterMatchType, Fields> fields;

        static ParameterMatchTypeHelper()
        {
            fields = new ADHashMap<ParameterMatchType, Fields>();
            fields.put(ParameterMatchType.CHECK_FOR_EXISTENCE, new Fields("check-for-existence"));
            fields.put(ParameterMatchType.CHECK_FOR_NON_EXISTENCE, new Fields("check-for-non-existence"));
            fields.put(ParameterMatchType.COMPARE_VALUE, new Fields("compare-value"));
        }

		/// <summary>
		/// Scans the map keys and compares ids case-sensitively, so "Compare-Value" or a null input
		/// finds nothing and throws ArgumentException carrying the input as message.
		/// </summary>
		public static Nullable<ParameterMatchType> getEnumValue(string input)
		{
			foreach (ParameterMatchType matchType in fields.Keys)
			{
				if (fields.get(matchType).id.Equals(input))
				{
					return matchType;
				}
			}

			throw new System.ArgumentException(input);
		}

		/// <summary>
		/// A null matchType makes .Value throw InvalidOperationException before the lookup.
		/// </summary>
		public static string getStringValue(Nullable<ParameterMatchType> matchType)
		{
			return fields.get(matchType.Value).id;
		}
	}
}
