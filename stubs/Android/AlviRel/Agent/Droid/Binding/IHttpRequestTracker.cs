// Stand-in for IHttpRequestTracker of the AlviRel Android agent's Java binding: the native tracker of one
// network request.
using System;
using System.Collections.Generic;
using Java.Net;

namespace AlviRel.Agent.Droid.Binding;

public interface IHttpRequestTracker
{
    URL Url { get; }

    IHttpRequestTracker WithURL(URL url);

    IHttpRequestTracker WithException(Exception? exception);

    IHttpRequestTracker WithRequestHeaderFields(IDictionary<string, IList<string>> fields);

    IHttpRequestTracker WithResponseCode(int responseCode);

    IHttpRequestTracker WithResponseHeaderFields(IDictionary<string, IList<string>> fields);

    IHttpRequestTracker WithStatusLine(string statusLine);

    IHttpRequestTracker WithUserData(string key, string value);

    IHttpRequestTracker WithUserDataLong(string key, long value);

    IHttpRequestTracker WithUserDataBoolean(string key, bool value);

    IHttpRequestTracker WithUserDataDouble(string key, double value);

    IHttpRequestTracker WithUserDataDate(string key, DateTime value);

    void ReportDone();
}
