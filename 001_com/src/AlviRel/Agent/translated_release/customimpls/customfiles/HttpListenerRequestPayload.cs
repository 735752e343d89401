/*
 * Specializes the .NET request payload for HttpListener requests, wiring in the HttpListener
 * request and response reflectors.
 */
using System;
using AlviRel.Agent.Interceptors.Reflectors;

namespace AlviRel.Agent.translated_release.customimpls.customfiles
{
  internal class HttpListenerRequestPayload : DotNetRequestPayload
  {
    public virtual HttpListenerRequestPayload init(Object httpRequest, Object invokedObject, String envClassName, Object[] paramValues,
                                                Boolean useServerUrl, Boolean useControllerActionUrl, Boolean useControllerAreaUrl, Boolean useControllerContextRouteData)
    {
      init(httpRequest, invokedObject, envClassName, HttpListenerRequestReflector.getInstance(), HttpListenerResponseReflector.getInstance(), paramValues, useServerUrl, useControllerActionUrl, useControllerAreaUrl, useControllerContextRouteData);

      return this;
    }

    /// <summary>
    /// The HTTP method comes from the request reflector and serves as the action name when route
    /// data has none.
    /// </summary>
    protected override String GetHttpMethod(Object requestObject)
    {
      return requestReflector.getHTTPMethod(requestObject);
    }

    /// <summary>
    /// The server URL is the same value getUri returns, so the useServerUrl option does not change
    /// the fallback URI here.
    /// </summary>
    protected override string GetServerUrl()
    {
      return getUri();
    }
  }
}
