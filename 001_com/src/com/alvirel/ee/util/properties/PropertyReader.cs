/*
 * Reads typed settings from a string-to-string map and logs which value it chose through the
 * logger passed in. When a key is missing, blank or unparsable, it falls back to the caller's
 * default. Integers and booleans are parsed with Convert, and only FormatException is caught.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.properties {
	public sealed class PropertyReader {
		private readonly ADMap<string, string> properties;

		public PropertyReader(ADMap<string, string> properties) {
			this.properties = properties;
		}

		/// <summary>
		/// The result is never below the default. With default 10, a configured 5 gives 10 and a
		/// configured 20 gives 20.
		/// </summary>
		public int getMaxIntProperty(string propertyName, int defaultValue, ILogger logger) {
			return Math.Max(getIntProperty(propertyName, defaultValue, logger), defaultValue);
		}

		public int getIntProperty(string propertyName, int defaultValue, ILogger logger) {
			string propertyValue = properties.get(propertyName);
			if (propertyValue == null || propertyValue.Trim().Length == 0) {
				logger.Debug($"Configuration property {propertyName} is not specified. Using default value of {defaultValue}");
				return defaultValue;
			}
			try {
				// Surrounding whitespace is accepted. "12abc" is a FormatException and falls back
				// to the default. A value beyond int range such as 99999999999 throws
				// OverflowException, which this method does not catch.
				int value = System.Convert.ToInt32(propertyValue);
				logger.Debug($"Configuration property {propertyName} set to {value}");
				return value;
			}catch (FormatException) {
				logger.Info($"Specified value {propertyValue} for configuration property {propertyName} is not valid. Using default value of {defaultValue}");
				return defaultValue;
			}
		}

		public bool getBooleanProperty(string propertyName, bool defaultValue, ILogger logger) {
			string propertyValue = this.properties.get(propertyName);
			if (propertyValue == null || propertyValue.Trim().Length == 0) {
				logger.Debug($"Configuration property {propertyName} is not specified. Using default value of {defaultValue}");
				return defaultValue;
			}

			try {
				// Only "true" or "false" are accepted, in any case; "yes" or "1" log at Info and
				// return the default.
				bool value = System.Convert.ToBoolean(propertyValue);
				logger.Debug($"Configuration property {propertyName} set to {value}");
				return value;
			}catch (FormatException) {
				logger.Info($"Specified value {propertyValue} for configuration property {propertyName} is not valid. Using default value of {defaultValue}");
				return defaultValue;
			}
		}

		/// <summary>
		/// A whitespace-only value counts as unset. A set value is returned untrimmed and logged at
		/// Info, not Debug.
		/// </summary>
		public string getStringProperty(string propertyName, string defaultValue, ILogger logger) {
			string strVal = this.properties.get(propertyName);
			if (strVal == null || strVal.Trim().Length == 0) {
				logger.Debug($"Configuration property {propertyName} is not specified. Using default value of {defaultValue}");
				return defaultValue;
			}
			logger.Info($"Configuration property {propertyName} set to {strVal}");
			return strVal;
		}

		/// <summary>
		/// Returns the raw map value with no default or blank check, so a missing key can yield
		/// null.
		/// </summary>
		public string getStringProperty(string propertyName, ILogger logger) {
			return this.properties.get(propertyName);
		}
	}
}
