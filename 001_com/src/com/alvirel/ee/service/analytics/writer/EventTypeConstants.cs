/*
 * Maps each analytics event type to its schema mapping resource name, its events API path and its
 * schema JSON text. The two known types get fixed strings from the switch lookups. The schema text
 * is read once during type initialization from embedded resources named by getFilename and kept in
 * an unmodifiable map. A null event type yields null from every lookup.
 */
using AlviRel.Log;

using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;

using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace com.alvirel.ee.service.analytics.writer
{

	public class EventTypeConstants
    {
        private static readonly LazyLogger Log = new LazyLogger(typeof(EventTypeConstants).FullName);

        private const string BIZ_TXN_MAPPING_FILENAME = "biz_txn_v1.1_mapping.json";
        private const string AUTO_DATA_MAPPING_FILENAME = "auto_data_v1_mapping.json";

		private const string  BIZ_TXN_API_PATH = "/v3/events/biz_txn_v1";
		private const string  AUTO_DATA_API_PATH = "/v3/events/auto_collected_method_info_v1";

		/// <summary>
		/// Built during type initialization, so a missing or unreadable resource is only logged
		/// then, and that event type has no entry afterwards.
		/// </summary>
		private static readonly ADMap<EventType, string> entityStringMap = initializeImmutableEntityStringMap();

		public static string getFilename(EventType? eventType)
		{
			if (eventType != null)
			{
				switch (eventType.Value)
				{
					case EventType.BIZ_TXN_EVENT:
						return BIZ_TXN_MAPPING_FILENAME;
					case EventType.AUTO_DATA_EVENT:
						return AUTO_DATA_MAPPING_FILENAME;
				}
			}
			return null;
		}

        public static string getApiPath(EventType? eventType)
        {
            if (eventType != null)
            {
                switch (eventType.Value)
                {
                    case EventType.BIZ_TXN_EVENT:
                        return BIZ_TXN_API_PATH;
                    case EventType.AUTO_DATA_EVENT:
                        return AUTO_DATA_API_PATH;
                }
            }
            return null;
        }

		public static string getStringEntity(EventType? eventType)
		{
			if (eventType == null)
			{
				return null;
			}
			return entityStringMap.get(eventType.Value);
		}

		private static ADMap<EventType, string> initializeImmutableEntityStringMap()
		{
            ADMap<EventType, string> tempMap = new ADHashMap<EventType, string>();
			var eventTypes = EnumHelper.getValues<EventType>(typeof(EventType));
			foreach (EventType eventType in eventTypes)
			{
				try
				{
					// The resource is looked up by the bare file name from getFilename; when the
					// assembly has no resource of that name the stream is null and the type is
					// skipped with a debug message.
					using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(getFilename(eventType)))
					{
						if (stream == null)
						{
							Log.Debug($"Stream of event type config file name {getFilename(eventType)} cannot be created, skipped.");
                            continue;
						}

						using (StreamReader sr = new StreamReader(stream))
						{
							var configContent = new StringBuilder();
							string line;
							// ReadLine strips line endings and the lines are appended with no
							// separator, so the stored JSON is the file joined into a single line.
							while ((line = sr.ReadLine()) != null)
							{
								configContent.Append(line);
							}
							tempMap.put(eventType, configContent.ToString());
						}
					}
				}
				catch (IOException e)
				{
					Log.Warn(e, "Exception");
				}
			}
			return CollectionHelper.unmodifiableMap(tempMap);
		}

	}

}
