/*
 * Abstract base for sending HTTP requests to the controller; it holds the shared settings and two
 * static loggers. Create is the factory and always returns an HttpWebRequestHttpCommunicator built
 * from the given settings. The short Send overload wraps the abstract full Send and passes no
 * extra headers and no user agent. It invokes the caller's callback only for a 200 OK response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using AlviRel.Log;

using AlviRel.Utils.Logger;

namespace AlviRel.Controller_api.Communication.Http;

public abstract class HttpCommunicator : IHttpCommunicator, IDisposable
{
    protected static readonly LazyLogger Log = new LazyLogger(DotNetLogContext.REST + nameof(HttpCommunicator));
    protected static readonly LazyLogger HeartBeatLog = new LazyLogger(DotNetLogContext.REST + nameof(HeartBeatLog));

    protected readonly HttpCommunicatorSettings Settings;

    protected HttpCommunicator(HttpCommunicatorSettings settings)
    {
        Settings = settings;
    }

    /// <summary>
    /// Derived classes carry out the request. processResponse receives the status code and the body
    /// stream and returns whether the response was handled; timeout defaults to 60000.
    /// </summary>
    public abstract void Send(byte[] data, Uri relativeUri, string method, string contentType,
                              Dictionary<string, string> additionalHeaders,
                              Dictionary<string, string> additionalSecuredHeaders, string userAgent,
                              Func<HttpStatusCode, Stream, bool> processResponse, int timeout = 60000);

    public static HttpCommunicator Create(HttpCommunicatorSettings settings)
    {
        return new HttpWebRequestHttpCommunicator(settings);
    }

    public void Send(byte[] data, Uri relativeUri, string method, string contentType, Action<Stream> processResponse,
                     int timeout = 60000)
    {
        Send(data, relativeUri, method, contentType, null, null, null, (statusCode, stream) =>
                                                                  {
                                                                      if (statusCode == HttpStatusCode.OK)
                                                                      {
                                                                          processResponse.Invoke(stream);
                                                                          return true;
                                                                      }
                                                                      // For any other status, such as 204 or 500, this
                                                                      // returns false without calling processResponse.
                                                                      // What happens next depends on the derived
                                                                      // implementation.
                                                                      return false;
                                                                  }, timeout);
    }

    #region IDisposable implementation

    /// <summary>
    /// Does nothing here; it is virtual so derived communicators can override it.
    /// </summary>
    public virtual void Dispose()
    {
    }

    #endregion
}
