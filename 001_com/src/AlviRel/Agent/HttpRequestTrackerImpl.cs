/*
 * Adapts the native, Java-bound HTTP request tracker to the managed IHttpRequestTracker interface.
 * Each property setter keeps the value locally for its getter and forwards it at once to the
 * native tracker; user data goes straight through and is not kept. Header collections are copied
 * into dictionaries of lists before forwarding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Java.Net;

namespace AlviRel.Agent
{
    /// <summary>
    /// Wraps the native agent's tracker: the Uri starts as the tracker's URL, every other value and the user
    /// data go to the native tracker when set.
    /// </summary>
    class HttpRequestTrackerImpl : IHttpRequestTracker
    {
        /// <summary>
        /// Set once in the constructor; every setter and ReportDone go to this object.
        /// </summary>
        readonly Droid.Binding.IHttpRequestTracker tracker;
        Exception exception;
        IEnumerable<KeyValuePair<string, IEnumerable<string>>> requestHeaderFields;
        int responseCode;
        IEnumerable<KeyValuePair<string, IEnumerable<string>>> responseHeaderFields;
        string statusLine;

        internal HttpRequestTrackerImpl(Droid.Binding.IHttpRequestTracker tracker)
        {
            this.tracker = tracker;
            // The URL is copied through its string form, so later changes to Uri reach the native
            // tracker only in ReportDone.
            Uri = new Uri(tracker.Url.ToString());
        }

        public Uri Uri { get; set; }

        public Exception Exception
        {
            // Getters return what was last set here, or the default (null or 0) if never set; the
            // native tracker is not queried.
            get { return exception; }
            set
            {
                exception = value;
                tracker.WithException(value);
            }
        }

        public IEnumerable<KeyValuePair<string, IEnumerable<string>>> RequestHeaderFields
        {
            get { return requestHeaderFields; }
            set
            {
                requestHeaderFields = value;
                tracker.WithRequestHeaderFields(ToJavaFields(value));
            }
        }

        public int ResponseCode
        {
            get { return responseCode; }
            set
            {
                responseCode = value;
                tracker.WithResponseCode(value);
            }
        }

        public IEnumerable<KeyValuePair<string, IEnumerable<string>>> ResponseHeaderFields
        {
            get { return responseHeaderFields; }
            set
            {
                responseHeaderFields = value;
                tracker.WithResponseHeaderFields(ToJavaFields(value));
            }
        }

        public string StatusLine
        {
            get { return statusLine; }
            set
            {
                statusLine = value;
                tracker.WithStatusLine(value);
            }
        }

        /// <summary>
        /// User data is forwarded only and cannot be read back from this object.
        /// </summary>
        public void SetUserData(string key, string value) => tracker.WithUserData(key, value);

        public void SetUserDataLong(string key, long value) => tracker.WithUserDataLong(key, value);

        public void SetUserDataBoolean(string key, bool value) => tracker.WithUserDataBoolean(key, value);

        public void SetUserDataDouble(string key, double value) => tracker.WithUserDataDouble(key, value);

        public void SetUserDataDate(string key, DateTime value) => tracker.WithUserDataDate(key, value);

        /// <summary>
        /// The Uri goes to the native tracker first, so a changed Uri is the one reported.
        /// </summary>
        public void ReportDone()
        {
            // AbsoluteUri throws for a relative Uri, so Uri must hold an absolute address by this
            // point.
            tracker.WithURL(new URL(Uri.AbsoluteUri));
            tracker.ReportDone();
        }

        static IDictionary<string, IList<string>> ToJavaFields(IEnumerable<KeyValuePair<string, IEnumerable<string>>> fields)
        {
            // ToDictionary throws on a null collection or a repeated header key; each value
            // sequence is copied into its own list, e.g. [("Accept", ["a","b"])] becomes
            // {"Accept": ["a","b"]}.
            return fields.ToDictionary(f => f.Key, f => (IList<string>)f.Value.ToList());
        }
    }
}
