/*
 * Gathers user-defined key/value data for an analytics record and writes it out as the userData
 * JSON object. accumulate normalizes each value and stores it in the accumulated map through the
 * base class's populateAccumulatedData. spy later renders that map with buildJson. Keys that have
 * a user-data type conversion configured skip the normal handling and are converted instead.
 */
using System;
using com.alvirel.ee.service.analytics.common;
using com.alvirel.ee.service.analytics.collector.limiter;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;

namespace com.alvirel.ee.service.analytics.collector
{
	public class UserDataSpy :  KeyValueSpy
	{
	    private readonly TypeConversionConfigContainer typeConversionConfigContainer;

	    public UserDataSpy(ADMap<string, object> accumulatedData, Object nullValueMarker, TypeConversionConfigContainer container)
			: this(accumulatedData, nullValueMarker, new stringLengthLimiter(), container) { }

		public UserDataSpy(ADMap<string, object> accumulatedData, Object nullValueMarker, stringSizeLimiter charSequenceSizeLimiter, TypeConversionConfigContainer container)
			: base(accumulatedData, nullValueMarker, charSequenceSizeLimiter)
		{
			typeConversionConfigContainer = container;
		}

		internal virtual void accumulate(String key, Object value)
		{
		    // A configured conversion takes precedence: the value is converted and the normal
		    // handling below is skipped, even when the conversion is disabled.
		    TypeConversionDetail typeConversionDetail = typeConversionConfigContainer.getUserDataTypeConversions().get(key);
		    if (typeConversionDetail != null)
		    {
                appendTypeConvertedFieldIfEnabled(key, value, typeConversionDetail);
                return;
            }

			// null is stored as nullValueMarker. Strings, numbers and booleans pass through
			// unchanged. Arrays become the text from arrayFriendlyToString, and any other object
			// becomes its ToString result.
			if (value == null || value == nullValueMarker)
			{
				value = nullValueMarker;
			}
			else if (!(value is String) && !ReflectionUtilityCommon.isNumber(value)
			         && !(value is bool?))
			{
				if (ReflectionUtilityCommon.isArray(value.GetType()))
				{
					value = ArrayUtils.arrayFriendlyToString(value);
				}
				else
				{
					value = value.ToString();
				}
			}
		    populateAccumulatedData(key, value);
		}

        private void appendTypeConvertedFieldIfEnabled(String key, Object value, TypeConversionDetail typeDetail)
        {
            // Starts from the null marker, so a disabled conversion, or one where castField
            // returns null, stores the marker rather than the raw value. Example: with the
            // conversion disabled, a value of 5 is recorded as the null marker.
            object converted = nullValueMarker;
            if (typeDetail.isEnabled())
            {
                object forcedConverted = TypeConversionUtil.castField(key, value, typeDetail);
                if (forcedConverted != null)
                {
                    converted = forcedConverted;
                }
            }
            populateAccumulatedData(key, converted);
        }

		internal virtual void spy(System.Text.StringBuilder sb)
		{
			buildJson(sb, "userData");
		}
	}
}
