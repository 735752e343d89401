/*
 * Turns metadata key/value pairs into "name:value" strings, choosing per call between short
 * one-letter key names and long descriptive ones; the list method formats each map entry through
 * the single-pair method, which relies on the key lookup.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum {

	public class EUMMetadataEncoder {
		/// <summary>
		/// A null key, or any key without a case here, falls out of the switch to the
		/// ArgumentException.
		/// </summary>
		public static string getKeyString(EUMMetadataKey? key, bool useLongForm) {
			if (key != null) {
				switch (key) {
				case EUMMetadataKey.GUID:
					return (useLongForm ? "clientRequestGUID" : "g");
				case EUMMetadataKey.BT_ID:
					return (useLongForm ? "btId" : "i");
				case EUMMetadataKey.BT_ESTIMATE_RESPONSE_TIME:
					return (useLongForm ? "btERT" : "e");
				case EUMMetadataKey.BT_DURATION:
					return (useLongForm ? "btDuration" : "d");
				case EUMMetadataKey.BT_START_TIME:
					return (useLongForm ? "btStart" : "t");
				case EUMMetadataKey.SERVER_SNAPSHOT_TYPE:
					return (useLongForm ? "serverSnapshotType" : "s");
				case EUMMetadataKey.HAS_ENTRY_POINT_ERRORS:
					return (useLongForm ? "hasEntryPointErrors" : "h");
				case EUMMetadataKey.GLOBAL_ACCOUNT_NAME:
					return (useLongForm ? "globalAccountName" : "n");
				}
			}
			throw new ArgumentException("Unrecognizable eum metadata key");
		}

		public static string getKeyValueString(EUMMetadataKey? key, object value, bool useLongForm) {
			// A null value leaves nothing after the colon, so BT_ID with null in short form gives
			// "i:".
			return getKeyString(key, useLongForm) + ":" + (value?.ToString());
		}

		public static IList<string> getKeyValueStrings(ADMap<EUMMetadataKey, object> keyValuePairs, bool useLongForm) {
			var result = new List<string>(keyValuePairs.Count);
			// Output order follows the map's key enumeration, one string per key.
			foreach (var key in keyValuePairs.Keys) {
				result.Add(getKeyValueString(key, keyValuePairs.get(key), useLongForm));
			}
			return result;
		}
	}

}
