using System;
using System.Text;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.service.analytics.workspace;

namespace com.alvirel.ee.service.analytics.collector
{
    /// <summary>
    /// Each helper writes the entries in the map's own order, numbering them from 0 so the spy can
    /// place separators, then empties the map so the data is written only once.
    /// </summary>
    internal abstract class SpyHelper
	{

		/// <summary>
		/// Iterates the passed in map, for each loop it calls the method <seealso cref="ExitCallSpy.spyElement(StringBuilder, int, com.alvirel.ee.service.analytics.collector.ExitCallSpy.ExitCallMetrics)"/>
		/// and also handles some formatting within StringBuilder.  </summary>
		/// <param name="spy"> is an instance of ExitCallSpy that is the controller for these accumulated call data. </param>
		/// <param name="sb"> the StringBuilder to which the spy is appending it's metrics data. </param>
		/// <param name="data"> the map of exit call metrics data to be iterated over.</param>
		internal static void iterateAccumulatedData(ExitCallSpy spy, StringBuilder sb, ADMap<ExitCallSpy.ExitCallMetrics, ExitCallSpy.ExitCallMetrics> data)
	   {
			int count = 0;
			// Only the values are passed; the keys are not used.
			foreach (ExitCallSpy.ExitCallMetrics key in data.values())
			{
				spy.spyElement(sb, count, key);
				count++;
			}
			// Clearing after the loop means the map is empty again once the data has been written.
			data.clear();
	   }


		/// <summary>
		/// Iterates the passed in map, for each loop it calls the method<seealso cref="UserDataSpy.spyElement(StringBuilder, int, String, Object)"/> <seealso cref="KeyValueSpy.spyElement(StringBuilder, int, String, Object)"/>
		/// and also handles some formatting within StringBuilder.  </summary>
		/// <param name="spy"> is an instance of UserDataSpy that is the controller for these accumulated Transactionetrics/Statistics. </param>
		/// <param name="sb"> the StringBuilder to which the spy is appending it's metrics data. </param>
		/// <param name="data"> the map of accumulated userData e.g. name/value.</param>
		internal static void iterateAccumulatedData(UserDataSpy spy, StringBuilder sb, ADMap<string, object> data)
	   {
			int count = 0;
			foreach (string key in data.Keys)
			{
				// Values may be null; how null is written is left to the spy.
				var value = data.get(key);
				spy.spyElement(sb, count, key, value);
				count++;
			}
			data.clear();
	   }

		/// <summary>
		/// Iterates the passed in map, for each loop it calls the method<seealso cref="UserDataSpy.spyElement(StringBuilder, int, String, Object)"/> <seealso cref="KeyValueSpy.spyElement(StringBuilder, int, String, Object)"/>
		/// and also handles some formatting within StringBuilder.  </summary>
		/// <param name="spy"> is an instance of KeyValueSpy that is the controller for these accumulated HTTP Parameters. </param>
		/// <param name="sb"> the StringBuilder to which the spy is appending it's metrics data. </param>
		/// <param name="data"> the map of accumulated userData e.g. name/value.</param>
		internal static void iterateAccumulatedData(KeyValueSpy spy, StringBuilder sb, ADMap<string, object> data)
		{
			int count = 0;
			foreach (string key in data.Keys)
			{
				var value = data.get(key);
				spy.spyElement(sb, count, key, value);
				count++;
			}
			data.clear();
		}
	}

}
