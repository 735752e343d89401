using System;
using System.Text;
using com.alvirel.ee.controller.api.dto;

using com.alvirel.ee.service.analytics.collector.limiter;

using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

using com.alvirel.ee.service.analytics.collector;

namespace com.alvirel.ee.service.analytics.collector
{

    /// <summary>
    /// Handle data related to SQL call detections. Contains information about the SQL call such as the SQL information.
    /// A mapping of variable names to values is accumulated to capture unique variables among multiple executions.
    /// </summary>
	public class SQLDataSpy : KeyValueSpy
	{
		public SQLDataSpy(ADMap<string, object> accumulatedData, object nullValueMarker) : this(accumulatedData, nullValueMarker, new stringLengthLimiter())
		{
		}

        public SQLDataSpy(ADMap<string, object> accumulatedData, object nullValueMarker,
                stringSizeLimiter charSequenceSizeLimiter
        ) : base(accumulatedData, nullValueMarker, charSequenceSizeLimiter)
        {
        }

        /// <summary>
        /// Values that cannot be parsed for the declared type are stored as the original string
        /// instead of being dropped. Null values are stored as the marker.
        /// </summary>
        internal virtual void accumulateSingleParameter(string name, string value, SQLParameterType? type)
        {
            object valueCasted;
            // A value that is already the marker is stored unchanged, so it is not converted a
            // second time.
            bool nil = string.ReferenceEquals(value, null) || ReferenceEquals(value,nullValueMarker);
            if (nil) {
                valueCasted = nullValueMarker;
            }
            else {
                if (type == SQLParameterType.INTEGER) {
                    try {
                        // Only a FormatException falls back to the string. An out-of-range integer
                        // such as "99999999999" throws OverflowException, which is not caught here
                        // and reaches SpyMaster, where it is logged.
                        valueCasted = Convert.ToInt32(value);
                    }
                    catch (FormatException) {
                        // Because we will send string without checking it on the agent-side
                        // we have to have this exception handling here
                        valueCasted = value;
                    }
                }
                else if (type == SQLParameterType.FLOAT) {
                    try {
                        valueCasted = Convert.ToSingle(value);
                    }
                    catch (FormatException) {
                        // Because we will send string without checking it on the agent-side
                        // we have to have this exception handling here
                        valueCasted = value;
                    }
                }
                else if (type == SQLParameterType.BOOLEAN) {
                    // Compared with bool.ToString() ("True"/"False") ignoring case, so "true",
                    // "TRUE" and "False" all convert. "1" and "0" stay strings.
                    if (StringOperations.eqIgnoresCase(value, true.ToString())) {
                        valueCasted = true;
                    }
                    else if (StringOperations.eqIgnoresCase(value, false.ToString())) {
                        valueCasted = false;
                    }
                    else {
                        // Because we will send string without checking it on the agent-side
                        // we have to have this exception handling here
                        valueCasted = value;
                    }
                }
                else
                {
                    valueCasted = value;
                }
            }
            populateAccumulatedData(name, valueCasted);
        }
        
        internal virtual void spy(StringBuilder sb)
        {
            buildJson(sb, "sqlData");
        }
    }
}
