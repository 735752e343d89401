/*
 * Maps each counter type to its display ID string through a map that is filled once and then only
 * read through getID.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	/// <summary>The Class InfoPointPerformanceCounterTypeHelper.</summary>
	public class InfoPointPerformanceCounterTypeHelper
	{
		internal class Fields
		{
			internal readonly string id;

			internal Fields(string id)
			{
				this.id = id;
			}
		}

		/// <summary>
		/// Holds six entries, one for each type put in the static constructor.
		/// </summary>
		private static readonly ADMap<InfoPointPerformanceCounterType, Fields> fields;

		/// <summary>
		/// Runs before the class is first used, so the map is complete before any getID call.
		/// </summary>
		static InfoPointPerformanceCounterTypeHelper()
		{
			fields = new ADHashMap<InfoPointPerformanceCounterType, Fields>();
			fields.put(InfoPointPerformanceCounterType.CALLS_PER_MIN, new Fields("Calls per Minute"));
			fields.put(InfoPointPerformanceCounterType.NUMBER_OF_CALLS, new Fields("Number of Calls"));
			fields.put(InfoPointPerformanceCounterType.AVERAGE_RESPONSE_TIME, new Fields("Average Response Time (ms)"));
			fields.put(InfoPointPerformanceCounterType.ERRORS_PER_MIN, new Fields("Errors per Minute"));
			fields.put(InfoPointPerformanceCounterType.NUMBER_OF_ERRORS, new Fields("Number of Errors"));
			fields.put(InfoPointPerformanceCounterType.AVERAGE_CPU_USED, new Fields("Average CPU Used (ms)"));
		}

		internal static string getID(InfoPointPerformanceCounterType? type)
		{
			// Reading Value on a null type throws InvalidOperationException before the map is
			// consulted.
			return fields.get(type.Value).id;
		}
	}
}
