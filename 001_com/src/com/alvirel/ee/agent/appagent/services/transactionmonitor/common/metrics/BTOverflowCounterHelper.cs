using System;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	public class BTOverflowCounterHelper
	{
		/// <summary>
		/// Convert Map of DroppedTransactions of type ConcurrentHashMap to regular Map. Regular map is
		/// easier to work with currently when it is serializing data.
		/// </summary>
		/// <param name="map"></param>
		/// <returns></returns>
		internal static ADMap<string, DroppedTransaction> toRegularMap(ADConcurrentHashMap<string, DroppedTransaction> map)
		{
			// Copies each key and value into a plain hash map so serialization works on a snapshot
			// rather than the live concurrent map; later changes to the source are not reflected.
			ADMap<string, DroppedTransaction> toReturn = new ADHashMap<string, DroppedTransaction>();
			ADIterator<string> keyIter = map.keySetIterator();
			while (keyIter.hasNext())
			{
				string key = keyIter.next();
				DroppedTransaction value = map.get(key);
				toReturn.put(key, value);
			}

			return toReturn;
		}

	}

}
