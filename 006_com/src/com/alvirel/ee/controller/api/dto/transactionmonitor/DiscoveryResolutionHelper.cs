/*
 * Maps three DiscoveryResolution values to and from fixed hyphenated text ids, using one static
 * map that the static constructor fills once.
 */
using com.alvirel.ee.util.csspecific.collections;

using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    internal class DiscoveryResolutionHelper
	{
		private static readonly ADMap<DiscoveryResolution, Fields> fields = new ADHashMap<DiscoveryResolution, Fields>();
		static DiscoveryResolutionHelper()
		{
			fields.put(DiscoveryResolution.FIRST_ENTRY_POINT, new Fields("first-entry-point"));
			fields.put(DiscoveryResolution.FIRST_INVOCATION_OF_ENTRY_POINT_TYPE, new Fields("first-invocation-of-entry-point-type"));
			fields.put(DiscoveryResolution.ALL_ENTRY_POINT_INVOCATIONS, new Fields("all-entry-point-invocations"));
		}
		/// <summary>
		/// Scans the map keys and returns the first key whose id equals input exactly and
		/// case-sensitively. A null or unmatched input falls through to the ArgumentException.
		/// </summary>
		public static DiscoveryResolution? getEnumValue(string input)
		{
			foreach (var d in fields.Keys)
			{
				if (fields.get(d).id.Equals(input))
				{
					return d;
				}
			}
			throw new ArgumentException();
		}

		public static string getID(DiscoveryResolution? discoveryResolution)
		{
			// A null argument fails on .Value with InvalidOperationException before any lookup
			// happens.
			return fields.get(discoveryResolution.Value).id;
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
