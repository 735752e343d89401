/*
 * Turns end-user monitoring metadata pairs into text of the form key:=value, with each key in a
 * readable long form or a one-character short form. getKeyValueStrings walks a KeyValueArray and,
 * for each key, joins getKeyString's text to the value. For example, BT_ID with value 42 gives
 * "BTId:=42" or "*:=42".
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
	public class EUMMetadataEncoder
	{
		public static string getKeyString(EUMMetadataKey? key, bool useLongForm)
		{
			// A null key and a key with no case below both fall through to the ArgumentException.
			if (key.HasValue)
			{
				EUMMetadataKey eumMetadataKey = key.Value;
				switch (eumMetadataKey)
				{
					case EUMMetadataKey.GUID:
						return useLongForm ? "Guid:" : "!:";
					case EUMMetadataKey.BT_ID:
						return useLongForm ? "BTId:" : "*:";
					case EUMMetadataKey.BT_ESTIMATE_RESPONSE_TIME:
						return useLongForm ? "BTEstimatedRT:" : "?:";
					case EUMMetadataKey.BT_DURATION:
						return useLongForm ? "BTDurationInMs:" : "-:";
					case EUMMetadataKey.SERVER_SNAPSHOT_TYPE:
						return useLongForm ? "ServerSnapType:" : ".:";
					case EUMMetadataKey.HAS_ENTRY_POINT_ERRORS:
						return useLongForm ? "ServerSnapErrorsFound:" : "+:";
					case EUMMetadataKey.GLOBAL_ACCOUNT_NAME:
						return useLongForm ? "TenantName:" : "~:";
				}
			}

			throw new ArgumentException("Unknown EUM metadata key: " + key);
		}

		public static string getKeyValueString(EUMMetadataKey? key, object value, bool useLongForm)
		{
			// A null value leaves nothing after "=".
			return getKeyString(key, useLongForm) + "=" + value;
		}

		public static IList<string> getKeyValueStrings(KeyValueArray<EUMMetadataKey, object> keyValuePairs, bool useLongForm)
		{
			// The list's capacity is set to the pair count, so one string per key fits without
			// resizing.
			IList<string> strings = new List<string>(keyValuePairs.size());
			// Iteration yields keys only, so each value is fetched again with get.
			foreach (EUMMetadataKey key in keyValuePairs)
			{
				strings.Add(getKeyValueString(key, keyValuePairs.get(key), useLongForm));
			}
			return strings;
		}
	}

}
