/*
 * Provides typed lookups over a string-to-string map supplied at construction. Each typed getter
 * reads the key and falls back to the caller's default when the key is absent or blank. The int
 * and bool getters also fall back when the value cannot be parsed. The caller's logger records
 * which path was taken, except for blank values, which fall back without a log line.
 */
using System;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.logging;

namespace com.alvirel.ee.util.properties
{
	
	
public sealed class PropertyReader
{
	
	private readonly Map<string, string> searchedProperties;
	
	public PropertyReader(Map<string, string> properties)
	{
		searchedProperties = properties;
	}

    public int getMaxIntProperty(String propertyName, int defaultValue, Logger logger) {
        // The default acts as a lower bound: a stored 5 with default 10 yields 10, while a stored
        // 20 yields 20.
        return Math.Max(getIntProperty(propertyName, defaultValue, logger), defaultValue);
    }

	public int getIntProperty(String propertyName, int defaultValue, Logger logger)
	{
	    int result;
	    object obj = searchedProperties.get(propertyName);
	    if (obj == null)
	    {
	        logger.debug("Config property " + propertyName + " was not found, using value " + defaultValue);
	        result = defaultValue;
	    }
	    else if (((string)obj).Trim().Length > 0)
		{
	        try
	        {
	            // A value outside the int range makes Convert.ToInt32 throw OverflowException,
	            // which the FormatException handler does not catch, so it reaches the caller.
	            var val = Convert.ToInt32((string)obj);
	            logger.debug("Config property " + propertyName + " found with value " + val);
	            result = val;
	        }
	        catch (System.FormatException)
            {
                logger.info("Could not convert value " + obj + " to Int for config property " + propertyName + ", using default value " + defaultValue);
                result = defaultValue;
            }
	    }
	    else
	    {
	        result = defaultValue;
        }

		return result;
	}
	
	public bool getBooleanProperty(string propertyName, bool defaultValue, Logger logger)
	{
	    bool result;
        object obj = searchedProperties.get(propertyName);
		if (obj == null)
		{
		    logger.debug("Config property " + propertyName + " was not found, using value " + defaultValue);
		    result = defaultValue;
        }
        else if (((string)obj).Trim().Length > 0)
		{
            try
		    {
                // Convert.ToBoolean accepts only "true" or "false" in any letter case; text such
                // as "yes" or "1" throws FormatException and yields the default.
                var val = Convert.ToBoolean((string)obj);
                logger.debug("Config property " + propertyName + " found with value " + val);
                result = val;
            }
		    catch (FormatException)
		    {
		        logger.info("Could not convert value " + obj + " to Boolean for config property " + propertyName + ", using default value " + defaultValue);
		        result = defaultValue;
		    }
		}
        else
	    {
	        result = defaultValue;
	    }

		return result;
	}
	
	public string getStringProperty(string propertyName, string defaultValue, Logger logger)
	{
	    object obj = searchedProperties.get(propertyName);

		if (obj == null)
		{
			logger.debug("Config property " + propertyName + " was not found, using value " + defaultValue);
			return defaultValue;
		}
		else if (((string)obj).Trim().Length > 0)
		{
			logger.info("Config property " + propertyName + " found with value " + obj);
		}
		
		return (string)obj;
	}

	public string getStringProperty(String propertyName, Logger logger)
	{
	    // Returns the raw map lookup with no default, no blank check and no logging.
	    return searchedProperties.get(propertyName);
	}
}
}
