/*
 * Keeps one process-wide set of kernel properties as a string map and lets other code read it with
 * typed defaults or subscribe to changes by property name. The single instance is made by the
 * static constructor and fetched with getKernelProperties; init supplies a ConfigPropertyMap that
 * addListener informs of each property someone listens to. Each load swaps the whole map for the
 * new one and then calls listeners whose property arrived with a value different from before. A
 * listener added after a value is loaded is called right away with that value, so subscribers see
 * the current setting whether they register before or after a load.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using System;

namespace com.alvirel.ee.agent.appagent.kernel.config
{
	public class KernelProperties
	{
		/// <summary>
		/// Created once in the static constructor and returned by getKernelProperties; the
		/// constructor is private so no other instance exists.
		/// </summary>
		private static readonly KernelProperties properties;

		private readonly ILogger logger = new LazyLogger("com.alvirel.KernelProperties");

		private ADMap<string, string> kernelProperties;

		/// <summary>
		/// Stays null until init is called; addListener checks for null and skips telling it about
		/// new listeners until then.
		/// </summary>
		private ConfigPropertyMap configPropertyMap;

		/// <summary>
		/// One listener per property name, looked up by name when a load changes that property.
		/// </summary>
		private ADMap<string, IPropertyChangeListener> kernelPropertyListeners;

		static KernelProperties()
		{
			properties = new KernelProperties();
		}

		private KernelProperties()
		{
			kernelPropertyListeners = new ADHashMap<string, IPropertyChangeListener>(11);
			kernelProperties = new ADHashMap<string, string>(13);
		}

		public virtual void init(ConfigPropertyMap map)
		{
			configPropertyMap = map;
		}

		public static KernelProperties getKernelProperties()
		{
			return properties;
		}

		/// <summary>
		/// Replaces every property with the contents of newKernelProps; keys absent from the new
		/// map are gone afterwards but their listeners are not called.
		/// </summary>
		public virtual void load(ADMap<string, string> newKernelProps)
		{

            ADMap<string, string> oldProps;
			if (logger.IsDebugEnabled)
			{
				ILogger logger = this.logger;
				ILogger.DebugLogInterpolatedStringHandler debugLogInterpolatedStringHandler = new ILogger.DebugLogInterpolatedStringHandler(57, 2, logger, out bool isEnabled);
				if (isEnabled)
				{
					debugLogInterpolatedStringHandler.AppendLiteral("Kernel Properties getting initialized. Original :");
					debugLogInterpolatedStringHandler.AppendFormatted(kernelProperties);
					debugLogInterpolatedStringHandler.AppendLiteral(": New :");
					debugLogInterpolatedStringHandler.AppendFormatted(newKernelProps);
					debugLogInterpolatedStringHandler.AppendLiteral(":");
				}
				logger.Debug(debugLogInterpolatedStringHandler);
			}
			// The copy must be taken before clear, because notifyListeners compares each new value
			// against this snapshot to skip unchanged properties.
			oldProps = new ADHashMap<string, string>(kernelProperties);
			kernelProperties.clear();
			com.alvirel.ee.util.collections.CollectionHelper.putAll(kernelProperties, newKernelProps);
			notifyListeners(oldProps, newKernelProps);
		}

		public virtual string getProperty(string key)
		{
			return kernelProperties.get(key);
		}

		public virtual string getProperty(string key, string defaultVal)
		{
			string property = getProperty(key);
			property = ((property != null) ? property : defaultVal);
			return property;
		}

		/// <summary>
		/// A missing key or a non-numeric value returns the default, so "42" gives 42 while "abc"
		/// gives defaultIntVal.
		/// </summary>
		public virtual int getIntegerProperty(string key, int defaultIntVal)
		{
			int intValue;
			string property = getProperty(key);
			if (property == null)
			{
				return defaultIntVal;
			}
			try
			{
				intValue = Convert.ToInt32(property);
			}
			catch (FormatException)
			{
				return defaultIntVal;
			}
			return intValue;
		}

		public virtual bool getBooleanProperty(string key, bool defaultBoolVal)
		{
			bool value;
			string property = getProperty(key);
			// Only the exact lowercase strings "true" and "false" are parsed; "True", "yes" or "1"
			// fall back to defaultBoolVal.
			if (property != null && (property.Equals("true") || property.Equals("false")))
			{
				value = Convert.ToBoolean(property);
			}
			else
			{
				value = defaultBoolVal;
			}
			return value;
		}

		/// <summary>
		/// A listener registered when the property already holds a non-empty value is called at
		/// once with that value, so it need not wait for the next load.
		/// </summary>
		public virtual void addListener(string propertyName, IPropertyChangeListener listener)
		{
			kernelPropertyListeners.put(propertyName, listener);
			var value = kernelProperties.get(propertyName);
			if (!StringOperations.isEmpty(value))
			{
				listener.propertyChanged(propertyName, value);
				ILogger logger = this.logger;
				ILogger.InfoLogInterpolatedStringHandler infoLogInterpolatedStringHandler = new ILogger.InfoLogInterpolatedStringHandler(64, 3, logger, out bool isEnabled);
				if (isEnabled)
				{
					infoLogInterpolatedStringHandler.AppendLiteral("For Kernel property '");
					infoLogInterpolatedStringHandler.AppendFormatted(propertyName);
					infoLogInterpolatedStringHandler.AppendLiteral("' added listener '");
					infoLogInterpolatedStringHandler.AppendFormatted(AgentReflectionUtility.getClassName(listener.GetType()));
					infoLogInterpolatedStringHandler.AppendLiteral("', notified with value '");
					infoLogInterpolatedStringHandler.AppendFormatted(value);
					infoLogInterpolatedStringHandler.AppendLiteral("'");
				}
				logger.Info(infoLogInterpolatedStringHandler);
			}
			if (configPropertyMap != null)
			{
				configPropertyMap.setKernelProperty(propertyName);
			}
		}

		/// <summary>
		/// For each listened-to property: a null new value means the key was not in the load and is
		/// skipped, and an equal old value is skipped too. Example: old {a=1}, new {a=1} calls
		/// nothing; new {a=2} calls the listener for a with 2.
		/// </summary>
		private void notifyListeners(ADMap<string, string> oldProps, ADMap<string, string> newProps)
		{
			foreach (var propertyName in kernelPropertyListeners.Keys)
			{
				string newValue = newProps.get(propertyName);
				try
				{
					if (newValue == null)
					{
						continue;
					}
					string oldValue = oldProps.get(propertyName);
					if (oldValue != null && oldValue.Equals(newValue))
					{
						continue;
					}
					IPropertyChangeListener listener = kernelPropertyListeners.get(propertyName);
					listener.propertyChanged(propertyName, newValue);
					ILogger logger = this.logger;
					ILogger.InfoLogInterpolatedStringHandler infoLogInterpolatedStringHandler = new ILogger.InfoLogInterpolatedStringHandler(61, 4, logger, out bool isEnabled);
					if (isEnabled)
					{
						infoLogInterpolatedStringHandler.AppendLiteral("Kernel property='");
						infoLogInterpolatedStringHandler.AppendFormatted(propertyName);
						infoLogInterpolatedStringHandler.AppendLiteral("', old value='");
						infoLogInterpolatedStringHandler.AppendFormatted(oldValue);
						infoLogInterpolatedStringHandler.AppendLiteral("', new value='");
						infoLogInterpolatedStringHandler.AppendFormatted(newValue);
						infoLogInterpolatedStringHandler.AppendLiteral("' notified to '");
						infoLogInterpolatedStringHandler.AppendFormatted(AgentReflectionUtility.getClassName(listener.GetType()));
						infoLogInterpolatedStringHandler.AppendLiteral("'");
					}
					logger.Info(infoLogInterpolatedStringHandler);
				}
				catch (Exception exception)
				{
					ILogger logger = this.logger;
					ILogger.ErrorLogInterpolatedStringHandler errorLogInterpolatedStringHandler = new ILogger.ErrorLogInterpolatedStringHandler(35, 2, logger, out bool logLogger);
					if (logLogger)
					{
						errorLogInterpolatedStringHandler.AppendLiteral("Error in upating kernel property ");
						errorLogInterpolatedStringHandler.AppendFormatted(propertyName);
						errorLogInterpolatedStringHandler.AppendLiteral(", ");
						errorLogInterpolatedStringHandler.AppendFormatted(newValue);
					}
					logger.Error(exception, errorLogInterpolatedStringHandler);
				}
			}
		}
	}
}
