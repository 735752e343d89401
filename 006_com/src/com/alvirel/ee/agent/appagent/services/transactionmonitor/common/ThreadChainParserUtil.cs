/*
 * Builds and reads a thread-chain text made of "position:id" entries joined by a separator.
 * encodeThreadChain writes every key of the given map with its value and can then append one new
 * entry. parseThreadChain splits a header into parts with HeaderParser and rebuilds a map from
 * each position to the last segment of its id.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
public class ThreadChainParserUtil
{
	public static string encodeThreadChain(com.alvirel.ee.util.csspecific.collections.Map<int?, string> exitCallPosVsLatestAsyncAddId, int newExitCallPosition, string latestThreadAddId)
	{
		int? lastPosition = default(int?);
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		if (exitCallPosVsLatestAsyncAddId != null)
		{
			foreach (int? exitPos in exitCallPosVsLatestAsyncAddId.Keys)
			{
				// The current key is kept in lastPosition, so Get returns the value for the key
				// that was just appended.
				lastPosition = exitPos;
				if (builder.Length > 0)
				{
					builder.Append(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289256437, 'Á', 6));
				}
				builder.Append(exitPos).Append(':').Append(exitCallPosVsLatestAsyncAddId.Get(lastPosition));
			}
		}
		// The new entry is written only when an id is given; otherwise newExitCallPosition is
		// ignored. For example, the map {1:"a"} with position 3 and id "b" gives "1:a", the
		// separator, then "3:b".
		if (latestThreadAddId != null)
		{
			if (builder.Length > 0)
			{
				// The new entry is joined to the previous ones with the same separator used
				// between existing entries.
				builder.Append(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289256437, 'Á', 6));
			}
			builder.Append(newExitCallPosition).Append(':').Append(latestThreadAddId);
		}
		return builder.ToString();
	}

	public static com.alvirel.ee.util.csspecific.collections.Map<int?, string> parseThreadChain(string headerAttribute)
	{
		System.Collections.Generic.IList<string> threadChainParts = parseHeader(headerAttribute);
		if (threadChainParts == null)
		{
			// A null parse result comes back as null rather than an empty map, so callers can tell
			// the two apart.
			return null;
		}
		com.alvirel.ee.util.csspecific.collections.Map<int?, string> chainMap = new com.alvirel.ee.util.csspecific.collections.HashMap<int?, string>(threadChainParts.Count);
		foreach (string chainPart in threadChainParts)
		{
			string[] tcParts = com.alvirel.ee.util.stringop.StringOperations.Split(chainPart, ':');
			string exitPosition = tcParts[0];
			string tcEntry = tcParts[1];
			string[] arr = com.alvirel.ee.util.stringop.StringOperations.Split(tcEntry, com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(9L, 2, 1655671109, 0L));
			// Only the last segment of the id part is stored, and a position that is not a number
			// makes Convert.ToInt32 throw.
			chainMap.Add(System.Convert.ToInt32(exitPosition), arr[arr.Length - 1]);
		}
		return chainMap;
	}

	protected internal static System.Collections.Generic.IList<string> parseHeader(string header)
	{
		return com.alvirel.ee.util.stringop.HeaderParser.ParseHeader(header);
	}
}

}
