/*
 * Static hooks for checking watched config files for changes and recording file timestamps; both
 * bodies are empty, so calls leave the timestamp map and listener lists unchanged.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
	using AlviRel.Log;

	public class CheckForFileChangeUtil 
	{

		public static void checkForFileChanges(ILogger logger, ADMap<string, long?> fileTimestamps, ADMap<string, IList<IConfigFileChangeListener>> filesWatched)
		{
		}

		internal static void storeLastModifiedTimestamp(ADMap<string, long?> fileTimestamps, string filePath)
		{
		}

	}

}
