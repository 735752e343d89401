/*
 * Builds the transaction URI for a .NET HTTP request payload. When controller or action naming is
 * enabled on CLR 4 or later, it reads MVC route data by reflection through a RouteDataContainer.
 * That container reaches the data either through the request's RequestContext or through a
 * controller context passed as the first parameter, and the URI is composed as
 * "/area/controller/action". Otherwise, or when no controller name is found, it falls back to the
 * server URL or the request URI, then trims trailing slashes. Subclasses supply the server URL and
 * HTTP method, MSSubRouteParser handles attribute routes, and the reflection getters are cached in
 * static fields shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;
using AlviRel.Agent.Conf;
using AlviRel.Common.Utilities.Injection;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;

namespace AlviRel.Agent.translated_release.customimpls.customfiles
{
  internal abstract class DotNetRequestPayload : ServletRequest
  {
    private const String ActionUnknown = "UnknownAction";
    private const String DelimeterUri = "/";
    private static readonly Char[] uriCharsToTrim = new[] { DelimeterUri[0] };
    /// <summary>
    /// Getter for the Values member, set up on first use in GetRouteDataValues and reused in
    /// GetMvcAction for direct route matches.
    /// </summary>
    private static DynamicMethodUtils.SafeGetterDelegate<IDictionary<String, Object>, Object> _getPropRouteDataValues;

    /// <summary>
    /// ExtractUri reads requestObject and calls getUri, so the base init overload runs before the
    /// URI is computed and stored.
    /// </summary>
    protected DotNetRequestPayload init(Object httpRequest, Object invokedObject, String envClassName, IHttpRequestReflector requestReflector, IHttpResponseReflector responseReflector,
                                        Object[] paramValues, Boolean useServerUrl, Boolean useControllerActionUrl, Boolean useControllerAreaUrl, Boolean useControllerContextRouteData)
    {
      init(httpRequest, invokedObject, envClassName, requestReflector, responseReflector);
      this.uri = ExtractUri(paramValues, useServerUrl, useControllerActionUrl, useControllerAreaUrl, useControllerContextRouteData);

      return this;
    }

    [SuppressMessage("ReSharper", "FunctionComplexityOverflow")]
    private String ExtractUri(Object[] paramValues, Boolean useServerUrl, Boolean useControllerActionUrl, Boolean useControllerAreaUrl, Boolean useControllerContextRouteData)
    {
      String uri = null;
      // Route data is read only when area or action naming is requested and the CLR major version
      // is at least 4; otherwise the fallback below is used.
      if ((useControllerAreaUrl || useControllerActionUrl) && SystemInformation.ClrVersionMajor >= 4)
      {
        // With the controller-context option the container reads paramValues[0], so paramValues
        // must then hold at least one element.
        RouteDataContainer container = CreateRouteDataContainer(paramValues, useControllerContextRouteData);
        if (requestObject != null && container.RouteDataObject != null)
        {
          IDictionary<String, Object> routeDataValues = container.GetRouteDataValues();
          if (routeDataValues != null)
          {
            String mvcController = GetMvcController(routeDataValues);
            // Without a controller name no route-based URI is built, and uri stays null for the
            // fallback.
            if (!String.IsNullOrEmpty(mvcController))
            {
              StringBuilder uriBuilder = new StringBuilder();
              uriBuilder.Append(DelimeterUri);

              // The area is added only when that option is on and the data tokens hold a non-empty
              // area string.
              if (useControllerAreaUrl)
              {
                String area = container.GetMvcArea();
                if (!String.IsNullOrEmpty(area))
                {
                  uriBuilder.Append(area).Append(DelimeterUri);
                }
              }

              uriBuilder.Append(mvcController);

              if (useControllerActionUrl)
              {
                String action = GetMvcAction(routeDataValues);
                // A missing action falls back to the HTTP method, then to UnknownAction; for
                // example, area "Admin", controller "Users", no action and method "GET" give
                // "/Admin/Users/GET".
                if (String.IsNullOrEmpty(action))
                {
                  action = GetHttpMethod(requestObject);
                  if (String.IsNullOrEmpty(action))
                  {
                    action = ActionUnknown;
                  }
                }
                uriBuilder.Append(DelimeterUri).Append(action);
              }

              uri = uriBuilder.ToString();
            }
          }
        }
      }

      // This fallback also covers a route path that found no controller; useServerUrl picks the
      // subclass's server URL over getUri.
      if (String.IsNullOrEmpty(uri))
      {
        uri = useServerUrl ? GetServerUrl() : getUri();
      }

      if (uri != null)
      {
        // Trailing slashes are removed, but a URI made only of slashes, such as "/", is kept as it
        // was, because trimming would leave it empty.
        String trimmedUri = uri.TrimEnd(uriCharsToTrim);
        if (!String.IsNullOrEmpty(trimmedUri))
        {
          uri = trimmedUri;
        }
      }

      return uri;
    }

    private RouteDataContainer CreateRouteDataContainer(Object[] paramValues, Boolean useControllerContextRouteData)
    {
      return useControllerContextRouteData ? (RouteDataContainer)(new ControllerContextRouteDataContainer(paramValues[0])) : (RouteDataContainer)(new RequestContextRouteDataContainer(requestObject));
    }

    protected abstract String GetServerUrl();

    /// <summary>
    /// Uses the "controller" route value when that key is present, giving null if the value is not
    /// a string; otherwise it asks MSSubRouteParser to read the attribute routes under
    /// "MS_SubRoutes".
    /// </summary>
    protected virtual String GetMvcController(IDictionary<String, Object> routeDataValues)
    {
      Object controllerValue;
      if (routeDataValues.TryGetValue("controller", out controllerValue))
      {
        return controllerValue as String;
      }

      Object subRoutesValue;
      return routeDataValues.TryGetValue("MS_SubRoutes", out subRoutesValue) ? new MSSubRouteParser().GetMvcController(subRoutesValue as System.Collections.IEnumerable) : null;
    }

    /// <summary>
    /// Tries, in order, the "action" string, then the attribute routes under "MS_SubRoutes", then
    /// the first entry of "MS_DirectRouteMatches"; unlike the controller lookup, a non-string
    /// action value moves on to the next source.
    /// </summary>
    protected virtual String GetMvcAction(IDictionary<String, Object> routeDataValues)
    {
      Object actionValue;
      routeDataValues.TryGetValue("action", out actionValue);
      String actionName = actionValue as String;
      if (actionName != null)
      {
        return actionName;
      }

      Object subRoutesValue;
      if (routeDataValues.TryGetValue("MS_SubRoutes", out subRoutesValue))
      {
        return new MSSubRouteParser().GetMvcAction(subRoutesValue as System.Collections.IEnumerable);
      }

      Object routeMatches;
      routeDataValues.TryGetValue("MS_DirectRouteMatches", out routeMatches);
      System.Collections.IEnumerable routeCollection = routeMatches as System.Collections.IEnumerable;
      if (routeCollection == null)
      {
        return null;
      }

      System.Collections.IEnumerator routeEnumerator = routeCollection.GetEnumerator();
      // Only the first direct route match is checked. Its route values are read through the shared
      // Values getter, which ExtractUri has already set up by calling GetRouteDataValues.
      if (routeEnumerator.MoveNext())
      {
        Object route = routeEnumerator.Current;
        if (route != null)
        {
          IDictionary<String, Object> routeDataTokens = _getPropRouteDataValues.Call(route) as IDictionary<String, Object>;
          if (routeDataTokens == null)
          {
            return null;
          }

          Object action;
          routeDataTokens.TryGetValue("action", out action);
          return action as String;
        }
      }

      return null;
    }

    protected abstract String GetHttpMethod(Object requestObject);

    /// <summary>
    /// Wraps the object that holds the route data and reads the area and route values from it;
    /// subclasses choose how the route data and data tokens are reached.
    /// </summary>
    protected abstract class RouteDataContainer
    {
      protected readonly Object ContainingObject;

      protected RouteDataContainer(Object containingObject)
      {
        ContainingObject = containingObject;
      }

      /// <summary>
      /// The separate flag makes the lookup run once per container, even when it returns null.
      /// </summary>
      private Boolean _alreadyReadRouteDataObject;
      private Object _routeDataObject;

      public Object RouteDataObject
      {
        get
        {
          if (!_alreadyReadRouteDataObject)
          {
            _alreadyReadRouteDataObject = true;
            _routeDataObject = GetRouteData();
          }
          return _routeDataObject;
        }
      }

      public abstract Object GetRouteData();

      /// <summary>
      /// Returns the "area" entry of the data tokens if it is a string, otherwise null.
      /// </summary>
      public String GetMvcArea()
      {
        IDictionary<String, Object> dataTokens = GetDataTokens();
        if (dataTokens == null)
        {
          return null;
        }

        Object areaValue;
        dataTokens.TryGetValue("area", out areaValue);
        return areaValue as String;
      }

      public abstract IDictionary<String, Object> GetDataTokens();

      public IDictionary<String, Object> GetRouteDataValues()
      {
        // This static getter is shared by every container and payload, and is set up on the first
        // call from the route data object's Values member.
        DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropRouteDataValues, RouteDataObject, "Values", false, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
                                                                                                                  BindingFlags.Static);
        return _getPropRouteDataValues.Call(RouteDataObject);
      }
    }

    /// <summary>
    /// Reaches route data as containingObject.RequestContext.RouteData, returning null if the
    /// object or its request context is null.
    /// </summary>
    protected class RequestContextRouteDataContainer : RouteDataContainer
    {
      private static DynamicMethodUtils.SafeGetterDelegate<Object, Object> _getPropRequestContext;
      private static DynamicMethodUtils.SafeGetterDelegate<Object, Object> _getPropRequestRouteData;
      private static DynamicMethodUtils.SafeGetterDelegate<IDictionary<String, Object>, Object> _getPropDataTokenValues;

      public RequestContextRouteDataContainer(Object containingObject) :
        base(containingObject)
      {
      }

      public override Object GetRouteData()
      {
        if (ContainingObject == null)
        {
          return null;
        }

        DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropRequestContext, ContainingObject, "RequestContext", false, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
                                                                                                                          BindingFlags.Static);
        Object requestContext = _getPropRequestContext.Call(ContainingObject);
        if (requestContext == null)
        {
          return null;
        }

        DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropRequestRouteData, requestContext, "RouteData", false, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
                                                                                                                               BindingFlags.Static);
        return _getPropRequestRouteData.Call(requestContext);
      }

      /// <summary>
      /// Data tokens come from the route data's own DataTokens member.
      /// </summary>
      public override IDictionary<String, Object> GetDataTokens()
      {
        DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropDataTokenValues, RouteDataObject, "DataTokens", false,
                                                  BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
        return _getPropDataTokenValues.Call(RouteDataObject);
      }
    }

    /// <summary>
    /// Reads route data directly from a controller context's RouteData member.
    /// </summary>
    protected class ControllerContextRouteDataContainer : RouteDataContainer
    {
      private static readonly String[] RouteDataTokensArr = { "Route", "DataTokens" };

      private static DynamicMethodUtils.SafeGetterDelegate<Object, Object> _getPropControllerContextRouteData;
      private static DynamicMethodUtils.SafeGetterDelegate<IDictionary<String, Object>, Object> _getPropDataTokenValues;

      public ControllerContextRouteDataContainer(Object containingObject) :
        base(containingObject)
      {
      }

      public override Object GetRouteData()
      {
        if (ContainingObject == null)
        {
          return null;
        }

        DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropControllerContextRouteData, ContainingObject, "RouteData", false, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
                                                                                                                               BindingFlags.Static);
        return _getPropControllerContextRouteData.Call(ContainingObject);
      }

      /// <summary>
      /// Passes the name list Route, DataTokens, unlike the single DataTokens name that the
      /// request-context container uses.
      /// </summary>
      public override IDictionary<String, Object> GetDataTokens()
      {
        DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropDataTokenValues, RouteDataObject, RouteDataTokensArr, false,
                                                  BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
        return _getPropDataTokenValues.Call(RouteDataObject);
      }
    }
  }
}
