/*
 * Converts response-time violation event details to and from a flat string map. Encoding writes
 * the scalar fields under fixed keys. Each name/value collection is written as a count key plus
 * indexed pairs such as "cookie-name.0" and "cookie-value.0". Decoding reads each count and walks
 * indices 0 to count-1 to rebuild the collection. SQL statements use three indexed keys per entry.
 * Both decode overloads build the details object from the raw data, then fill it through
 * decodeEventDataInternal, so the encode and decode key schemes must change together.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.events.translate
{

    class BTEventDataEncoderDecoder : IEventDataEncoder, IEventDataDecoder
    {
        /// <summary>
        /// Keys shared by encoder and decoder. Indexed keys are formed as key + "." + index, so the
        /// second HTTP parameter is stored under "http-param-name.1" and "http-param-value.1".
        /// </summary>
        public const String USER_DATA = "user-data";
        /// <summary>
        /// Holds the number of user-data entries as a decimal string; HTTP_PARAMS, COOKIES, ERRORS
        /// and SQL_QUERIES play the same role for their collections.
        /// </summary>
        public const String POJO_DATA_SET = "pojo-data-set";
        public const String POJO_USER_DATA_NAME = "pojo-data-name";
        public const String POJO_USER_DATA_VALUE = "pojo-data-value";
        public const String HTTP_PARAMS = "http-params";
        public const String HTTP_PARAM_NAME = "http-param-name";
        public const String HTTP_PARAM_VALUE = "http-param-value";
        public const String COOKIES = "cookies";
        public const String COOKIE_NAME = "cookie-name";
        public const String COOKIE_VALUE = "cookie-value";
        public const String ERRORS = "errors";
        public const String ERROR_NAME = "error-name";
        public const String ERROR_VALUE = "error-value";
        /// <summary>
        /// Each SQL statement N uses three keys: "sql-query-type.N", "sql-query-value.N" and
        /// "sql-query-time.N".
        /// </summary>
        public const String SQL_QUERIES = "sql-queries";
        public const String SQL_QUERY_TYPE = "sql-query-type";
        public const String SQL_QUERY_VALUE = "sql-query-value";
        public const String SQL_QUERY_TIME = "sql-query-time";
        public const String OBSERVED_RESPONSE_TIME = "observed-response-time";
        public const String WARNING_THRESHOLD = "warning-threshold";
        public const String CRITICAL_THRESHOLD = "critical-threshold";
        public const String URL = "url";
        public const String SESSION_ID = "session-id";
        public const String USER_PRINCIPAL = "user-principal";
        public const String XML_KEY = "encoded-xml";

        /// <summary>
        /// Produces a new map on each call; passing details of any other type fails at the cast in
        /// encodeEventToMap.
        /// </summary>
        public virtual ADMap<string, string> encodeEventData(EventDetails eventDetails)
        {
            return encodeEventToMap(eventDetails);
        }

        public virtual EventDetails decodeEventData(NameValuePair[] eventData)
        {
            // The pairs are passed to the constructor and also turned into a map, so
            // decodeEventDataInternal can look values up by key.
            BTResponseTimeViolationEventDetails eventDetails = new BTResponseTimeViolationEventDetails(eventData);
            ADMap<string, string> eventMap = NameValuePair.convertNameValuePairsToMap(eventData);
            return decodeEventDataInternal(eventMap, eventDetails);
        }

        public virtual EventDetails decodeEventData(ADMap<string, string> eventData)
        {
            // The map overload converts the map back to pairs for the constructor but uses the map
            // itself for the lookups.
            BTResponseTimeViolationEventDetails eventDetails = new BTResponseTimeViolationEventDetails(NameValuePair.convertMap(eventData));
            ADMap<string, string> eventMap = eventData;
            return decodeEventDataInternal(eventMap, eventDetails);
        }

        /// <summary>
        /// Scalar fields are copied as found, so an absent key passes null to the setter. Each
        /// collection is set only when its count is above zero, so a missing or "0" count leaves
        /// that property as the constructor left it.
        /// </summary>
        public virtual EventDetails decodeEventDataInternal(ADMap<string, string> eventMap, BTResponseTimeViolationEventDetails eventDetails)
        {

            eventDetails.setSessionID(eventMap.get(SESSION_ID));
            eventDetails.setUserPrincipal(eventMap.get(USER_PRINCIPAL));
            eventDetails.setUrl(eventMap.get(URL));
            eventDetails.setObservedRT(eventMap.get(OBSERVED_RESPONSE_TIME));
            eventDetails.setWarningThreshold(eventMap.get(WARNING_THRESHOLD));
            eventDetails.setCriticalThreshold(eventMap.get(CRITICAL_THRESHOLD));

            // An absent count key yields 0 through safeParseInt, which skips extraction; a
            // non-numeric count throws FormatException.
            int httpParamsSize = safeParseInt(eventMap.get(HTTP_PARAMS));
            if (httpParamsSize > 0)
            {
                eventDetails.setHttpParams(extractFromMap(eventMap, httpParamsSize, HTTP_PARAM_NAME, HTTP_PARAM_VALUE));
            }
            int cookieSize = safeParseInt(eventMap.get(COOKIES));
            if (cookieSize > 0)
            {
                eventDetails.setCookies(extractFromMap(eventMap, cookieSize, COOKIE_NAME, COOKIE_VALUE));
            }
            int pojoDataSize = safeParseInt(eventMap.get(POJO_DATA_SET));
            if (pojoDataSize > 0)
            {
                eventDetails.setUserData(extractFromMap(eventMap, pojoDataSize, POJO_USER_DATA_NAME, POJO_USER_DATA_VALUE));
            }
            int errorSize = safeParseInt(eventMap.get(ERRORS));
            if (errorSize > 0)
            {
                eventDetails.setErrorDetails(extractFromMap(eventMap, errorSize, ERROR_NAME, ERROR_VALUE));
            }

            int sqlDetailSize = safeParseInt(eventMap.get(SQL_QUERIES));
            if (sqlDetailSize > 0)
            {
                // Rebuilds statements by index in the same 0..count-1 order the encoder wrote
                // them.
                SQLStatementDetails[] sqlStatements = new SQLStatementDetails[sqlDetailSize];

                for (int i = 0; i < sqlDetailSize; i++)
                {
                    SQLStatementDetails details = new SQLStatementDetails();
                    // The statement type was stored by enum name and is turned back into an
                    // SQLStatementType here; a missing time string becomes 0, because
                    // Convert.ToInt64 maps a null string to 0.
                    details.setStatementType(new Nullable<SQLStatementType>(EnumHelper.getEnum<SQLStatementType>(typeof(SQLStatementType), eventMap.get(SQL_QUERY_TYPE + "." + i.ToString()))));
                    details.setSqlStatement(eventMap.get(SQL_QUERY_VALUE + "." + i.ToString()));
                    details.setExecutionTime(Convert.ToInt64(eventMap.get(SQL_QUERY_TIME + "." + i.ToString())));
                    sqlStatements[i] = details;
                }
                eventDetails.setSqlStatementDetails(sqlStatements);
            }

            return eventDetails;
        }


        /// <summary>
        /// Returns 0 for null. Any other string must be a valid Int32, or Convert.ToInt32 throws.
        /// </summary>
        private int safeParseInt(string @string)
        {
            return @string != null ? Convert.ToInt32(@string) : 0;
        }

        /// <summary>
        /// Reads size pairs from the flat map into a new map. For example, size 2 with key
        /// "cookie-name" reads "cookie-name.0"/"cookie-value.0" and
        /// "cookie-name.1"/"cookie-value.1".
        /// </summary>
        private ADMap<string, string> extractFromMap(ADMap<string, string> eventMap, int size, string key, string val)
        {
            ADMap<string, string> nameValueMap = new ADHashMap<string, string>(size);
            for (int i = 0; i < size; i++)
            {
                string name = eventMap.get(key + "." + i.ToString());
                string value = eventMap.get(val + "." + i.ToString());
                nameValueMap.put(name, value);
            }

            return nameValueMap;
        }

        /// <summary>
        /// Adds the entry only when StringOperations.isEmpty rejects the value, so blank session,
        /// principal or URL values produce no key in the map.
        /// </summary>
        private void populateIfNotNull(ADMap<string, string> eventMap, string key, string val)
        {
            if (!StringOperations.isEmpty(val))
            {
                eventMap.put(key, val);
            }
        }

        private ADMap<string, string> encodeEventToMap(EventDetails @event)
        {
            // Throws InvalidCastException if the details are not
            // BTResponseTimeViolationEventDetails.
            BTResponseTimeViolationEventDetails eventDetails = (BTResponseTimeViolationEventDetails)@event;
            ADMap<string, string> eventMap = new ADHashMap<string, string>();
            populateIfNotNull(eventMap, SESSION_ID, eventDetails.getSessionID());
            populateIfNotNull(eventMap, USER_PRINCIPAL, eventDetails.getUserPrincipal());
            populateIfNotNull(eventMap, URL, eventDetails.getUrl());
            // Response time and thresholds are written whether set or not, unlike the three
            // optional string fields above.
            eventMap.put(OBSERVED_RESPONSE_TIME, Convert.ToString(eventDetails.getObservedRT()));
            eventMap.put(WARNING_THRESHOLD, Convert.ToString(eventDetails.getWarningThreshold()));
            eventMap.put(CRITICAL_THRESHOLD, eventDetails.getCriticalThreshold());


            ADMap<string, string> httpParams = NameValuePair.convertNameValuePairsToMap(eventDetails.getHttpParams());
            // The count is written even when it is zero, so the decoder reads "0" and skips that
            // collection.
            eventMap.put(HTTP_PARAMS, Convert.ToString(httpParams.Count));
            if (!httpParams.isEmpty())
            {
                populateMap(eventMap, httpParams, HTTP_PARAM_NAME, HTTP_PARAM_VALUE);
            }

            ADMap<string, string> cookies = NameValuePair.convertNameValuePairsToMap(eventDetails.getCookies());
            eventMap.put(COOKIES, Convert.ToString(cookies.Count));
            if (!cookies.isEmpty())
            {
                populateMap(eventMap, cookies, COOKIE_NAME, COOKIE_VALUE);
            }

            ADMap<string, string> userData = NameValuePair.convertNameValuePairsToMap(eventDetails.getUserData());
            eventMap.put(POJO_DATA_SET, Convert.ToString(userData.Count));
            if (!userData.isEmpty())
            {
                populateMap(eventMap, userData, POJO_USER_DATA_NAME, POJO_USER_DATA_VALUE);
            }

            ADMap<string, string> errors = NameValuePair.convertNameValuePairsToMap(eventDetails.getErrorDetails());
            eventMap.put(ERRORS, Convert.ToString(errors.Count));
            if (!errors.isEmpty())
            {
                populateMap(eventMap, errors, ERROR_NAME, ERROR_VALUE);
            }

            // Statements are numbered with a running index i, which matches the decoder's
            // 0..count-1 loop.
            IList<SQLStatementDetails> sqlList = CollectionHelper.asList<SQLStatementDetails>(eventDetails.getSqlStatementDetails());

            eventMap.put(SQL_QUERIES, Convert.ToString(sqlList.Count));
            if (sqlList.Count > 0)
            {
                int i = 0;
                foreach (SQLStatementDetails sqlStatementDetails in sqlList)
                {
                    // The type is written by enum name. Reading .Value requires every statement to
                    // have its type set, otherwise it throws InvalidOperationException.
                    eventMap.put(SQL_QUERY_TYPE + "." + i.ToString(), EnumHelper.getName<SQLStatementType>((int)sqlStatementDetails.getStatementType().Value, sqlStatementDetails.getStatementType()));
                    eventMap.put(SQL_QUERY_VALUE + "." + i.ToString(), sqlStatementDetails.getSqlStatement());
                    eventMap.put(SQL_QUERY_TIME + "." + i.ToString(), Convert.ToString(sqlStatementDetails.getExecutionTime()));
                    i++;
                }
            }
            return eventMap;

        }

        /// <summary>
        /// Numbers entries from 0 in the map's key enumeration order, writing each key and its
        /// value under the same index. For example, {a:1, b:2} becomes name.0=a, val.0=1, name.1=b,
        /// val.1=2, so the indices exactly cover the count the caller wrote.
        /// </summary>
        private void populateMap(ADMap<string, string> eventMap, ADMap<string, string> map, string name, string val)
        {
            int i = 0;
            foreach (string key in map.Keys)
            {
                eventMap.put(name + "." + i.ToString(), key);
                eventMap.put(val + "." + i.ToString(), map.get(key));
                i++;
            }
        }
    }
}
