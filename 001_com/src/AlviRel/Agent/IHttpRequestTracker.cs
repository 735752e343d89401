/*
 * Declares a tracker for one HTTP request: its URI, exception, request and response headers,
 * response code and status line, plus typed user-data setters and a completion call.
 */
using System;
using System.Collections.Generic;

namespace AlviRel.Agent
{
    public interface IHttpRequestTracker
    {
            Uri Uri { get; set;}
            Exception Exception { get; set;}
            /// <summary>
            /// Each header name maps to a sequence of values, so one name can carry several values.
            /// </summary>
            IEnumerable<KeyValuePair<string, IEnumerable<string>>> RequestHeaderFields { get; set;}
            int ResponseCode { get; set;}
            IEnumerable<KeyValuePair<string, IEnumerable<string>>> ResponseHeaderFields { get; set;}
            string StatusLine { get; set;}
            /// <summary>
            /// The typed setters below all take a string key, with a long, bool, double or DateTime
            /// value.
            /// </summary>
            void SetUserData (string key, string value);
            void SetUserDataLong (string key, long value);
            void SetUserDataBoolean (string key, bool value);
            void SetUserDataDouble (string key, double value);
            void SetUserDataDate (string key, DateTime value);
            void ReportDone ();
    }
}
