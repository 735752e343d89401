/*
 * Reads controller and action names from attribute-routed sub-route data by reflection. It takes
 * the Route of the first non-null sub-route entry, then the first non-null element of that route's
 * "actions" data token. From that action it reads ControllerDescriptor.ControllerName or
 * ActionName, and any missing step yields null. The getters are cached in static fields on first
 * use and shared by every parser instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.translated_release.customimpls.customfiles
{
  internal class MSSubRouteParser
  {
    /// <summary>
    /// Each getter is set up once, on first use, from the object passed in at that point, and is
    /// reused by all later calls.
    /// </summary>
    private static DynamicMethodUtils.SafeGetterDelegate<Object, Object> _getPropRoute;
    private static DynamicMethodUtils.SafeGetterDelegate<IDictionary<String, Object>, Object> _getPropDataTokens;
    private static DynamicMethodUtils.SafeGetterDelegate<Object, Object> _getControllerDescriptor;
    private static DynamicMethodUtils.SafeGetterDelegate<String, Object> _getControllerName;
    private static DynamicMethodUtils.SafeGetterDelegate<String, Object> _getActionName;

    private Object GetRoute(IEnumerable attributedRoutesDatas)
    {
      if (attributedRoutesDatas == null)
      {
        return null;
      }

      // Only the first non-null entry counts; later entries are never read.
      foreach (Object attributedRouteData in attributedRoutesDatas)
      {
        if (attributedRouteData == null)
        {
          continue;
        }

        DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropRoute, attributedRouteData, "Route", false,
                                                  BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
        return _getPropRoute.Call(attributedRouteData);
      }
      return null;
    }

    private Object GetAction(Object route)
    {
      if (route == null)
      {
        return null;
      }

      DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropDataTokens, route, "DataTokens", false,
                                                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
      IDictionary<String, Object> dataTokens = _getPropDataTokens.Call(route);
      if (dataTokens == null)
      {
        return null;
      }

      Object actions;
      // A missing "actions" token, or one that is not enumerable, gives null.
      if (!dataTokens.TryGetValue("actions", out actions) || !(actions is IEnumerable))
      {
        return null;
      }

      foreach (Object action in (IEnumerable)actions)
      {
        if (action != null)
        {
          return action;
        }
      }
      return null;
    }

    /// <summary>
    /// Composes the route lookup and action selection; GetMvcAction writes out the same two steps
    /// inline.
    /// </summary>
    private Object GetAction(IEnumerable attributedRoutesDatas)
    {
      return GetAction(GetRoute(attributedRoutesDatas));
    }

    /// <summary>
    /// For example, if the first action's ControllerDescriptor has ControllerName "Orders", the
    /// result is "Orders"; a null descriptor returns null.
    /// </summary>
    public String GetMvcController(IEnumerable attributedRoutesDatas)
    {
      Object action = GetAction(attributedRoutesDatas);
      if (action == null)
      {
        return null;
      }

      DynamicMethodUtils.InitOnceGetterDelegate(ref _getControllerDescriptor, action, "ControllerDescriptor", false,
                                                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
      Object controllerDescriptor = _getControllerDescriptor.Call(action);
      if (controllerDescriptor == null)
      {
        return null;
      }

      DynamicMethodUtils.InitOnceGetterDelegate(ref _getControllerName, controllerDescriptor, "ControllerName", false,
                                                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
      return _getControllerName.Call(controllerDescriptor);
    }

    /// <summary>
    /// Reads the ActionName of the same first action that GetMvcController uses.
    /// </summary>
    public String GetMvcAction(IEnumerable attributedRoutesDatas)
    {
      Object action = GetAction(GetRoute(attributedRoutesDatas));
      if (action == null)
      {
        return null;
      }

      DynamicMethodUtils.InitOnceGetterDelegate(ref _getActionName, action, "ActionName", false,
                                                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
      return _getActionName.Call(action);
    }
  }
}
