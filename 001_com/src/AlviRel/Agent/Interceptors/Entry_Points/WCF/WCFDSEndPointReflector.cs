/*
 * Extracts a service name, an operation name and a correlation header value for the current WCF
 * operation, so a caller can treat the request as a transaction entry point. Init must run first
 * for each request. It resets all state and reads OperationContext.Current. For non-HTTP calls it
 * takes the service type name and the path of the To address. For HTTP calls it reads the base and
 * request URIs from data-services message properties, or else from the UriTemplateMatchResults
 * property, then reads the header from the incoming web request. The getters only return what Init
 * stored, and IsBatchRequest compares the two URIs to spot a $batch call.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.agent.util.reflect;
using AlviRel.Common.Utilities.Injection;
using System;
using System.ServiceModel;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Interceptors.Entry_Points.WCF {
  internal class WCFDSEndPointReflector : IEndPointReflector {
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFEndPointReflector");

    private string _serviceName;

    private string _methodName;

    private string _header;

    /// <summary>
    /// Static, so it is shared by every instance: after the first warning from any instance, later
    /// failures are logged only when trace logging is enabled.
    /// </summary>
    private static bool _errorLogged;

    private Uri _requestUri;
    private Uri _baseUri;

    /// <summary>
    /// False when the request has no HttpOperationName property; IsBatchRequest then returns false
    /// without reading the URIs.
    /// </summary>
    private bool _isHttp;

    public bool Init() {
      // Each field is reset so that values from a previous request cannot carry over if the
      // instance is reused.
      _requestUri = null;
      _baseUri = null;
      _methodName = null;
      _serviceName = null;
      _header = null;
      _isHttp = true;
      var context = OperationContext.Current;
      if (context == null || context.IncomingMessageProperties == null) {
        // Warns once per process, or every time when trace is on; every failure below uses the
        // same pattern.
        if (!_errorLogged || Log.IsTraceEnabled) {
          Log.Warn("IncomingMessageProperties not set properly");
          _errorLogged = true;
        }
        return false;
      }

      object tempProp;
      // Without HttpOperationName the call counts as non-HTTP: the names come from the service
      // type and the To address, and no URIs or header are read.
      if (!context.IncomingMessageProperties.TryGetValue("HttpOperationName", out tempProp)) {
        _serviceName = context.Host.Description.ServiceType.Name;
        _methodName = context.RequestContext.RequestMessage.Headers.To.AbsolutePath;
        _isHttp = false;
        return true;
      }

      // If the property is present but is not a Uri, Init fails instead of falling back to
      // UriTemplateMatchResults.
      if (context.IncomingMessageProperties.TryGetValue("MicrosoftDataServicesRootUri", out tempProp)) {
        _baseUri = tempProp as Uri;
        if (_baseUri == null) {
          if (!_errorLogged || Log.IsTraceEnabled) {
            Log.Warn("MicrosoftDataServicesRootUri is present but null");
            _errorLogged = true;
          }
          return false;
        }
      }
      if (_baseUri == null) {
        // If the key is absent, TryGetValue leaves tempProp null and the reflective BaseUri read
        // is skipped.
        context.IncomingMessageProperties.TryGetValue("UriTemplateMatchResults", out tempProp);
        if (tempProp != null) {
          var getBaseUri = DynamicMethodUtils.InitOnceGetterDelegateCache<Uri, object>(tempProp, "BaseUri");
          _baseUri = getBaseUri.Call(tempProp);
        }
      }

      if (_baseUri == null) {
        if (!_errorLogged || Log.IsTraceEnabled) {
          Log.Warn("Could not get Base Uri");
          _errorLogged = true;
        }
        return false;
      }
      // The service name is the base path, e.g. /STraces/TestService.svc/.
      _serviceName = _baseUri.AbsolutePath;

      if (context.IncomingMessageProperties.TryGetValue("MicrosoftDataServicesRequestUri", out tempProp)) {
        _requestUri = tempProp as Uri;
        if (_requestUri == null) {
          if (!_errorLogged || Log.IsTraceEnabled) {
            Log.Warn("MicrosoftDataServicesRequestUri populated but null");
            _errorLogged = true;
          }
          return false;
        }
      }

      // The same fallback as for the base URI, this time reading the RequestUri property of
      // UriTemplateMatchResults.
      if (_requestUri == null) {
        context.IncomingMessageProperties.TryGetValue("UriTemplateMatchResults", out tempProp);
        if (tempProp != null) {
          var getRequestUri = DynamicMethodUtils.InitOnceGetterDelegateCache<Uri, object>(tempProp, "RequestUri");
          _requestUri = getRequestUri.Call(tempProp);
        }
      }

      if (_requestUri == null) {
        if (!_errorLogged || Log.IsTraceEnabled) {
          Log.Warn("Could not get Request Uri");
          _errorLogged = true;
        }
        return false;
      }
      // The operation name is the full request path, so it includes the base, e.g.
      // /STraces/TestService.svc/testExceptionMethod.
      _methodName = _requestUri.AbsolutePath;

      // The assembly version is built from the runtime's major and minor numbers, e.g. 4 and 0
      // give Version=4.0.0.0.
      var webOC = ReflectionUtility.getStaticProperty("System.ServiceModel.Web.WebOperationContext", "Current"
       , "System.ServiceModel.Web, Version=" + SystemInformation.ClrVersionMajor + "." + SystemInformation.ClrVersionMinor + ".0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"
      );
      if (webOC == null) {
        if (!_errorLogged || Log.IsTraceEnabled) {
          Log.Warn("Could not get webcontext");
          _errorLogged = true;
        }
        return false;
      }

      // IncomingRequest, then its Headers, are read through reflected getters; a null at either
      // step makes Init fail.
      var getInReq = DynamicMethodUtils.InitOnceGetterDelegateCache<object, object>(webOC, "IncomingRequest");
      var IncomingRequest = getInReq.Call(webOC);
      if (IncomingRequest == null) {
        if (!_errorLogged || Log.IsTraceEnabled) {
          Log.Warn("Incoming Header is null on webOperationContext");
          _errorLogged = true;
        }
        return false;
      }

      var getheaders = DynamicMethodUtils.InitOnceGetterDelegateCache<System.Net.WebHeaderCollection, object>(IncomingRequest, "Headers");
      var headers = getheaders.Call(IncomingRequest);
      if (headers == null) {
        if (!_errorLogged || Log.IsTraceEnabled) {
          Log.Warn("headers is null on incoming request");
          _errorLogged = true;
        }
        return false;
      }

      // A missing header gives null here, and Init still returns true.
      _header = headers["ralbevelheader"];

      return true;
    }

    /// <summary>
    /// Needs a successful HTTP Init, because it uses both stored URIs.
    /// </summary>
    public bool IsBatchRequest() {
      bool isBatch = false;
      if (!_isHttp)
        return false;
      //need the rest of the uri after baseUri.
      //break both uri's into segments.
      //base url = {"/", "STraces/", "TestService.svc/"}
      //request url = {"/", "STraces/", "TestService.svc/", "testExceptionMethod"}
      int baseSegmentLength = _baseUri.Segments.Length;
      // Uri.Segments keeps each trailing slash, so the base segment count is the index where the
      // request's extra path starts.
      string[] requestSegments = _requestUri.Segments;

      // The first pass counts the segments after the base that are neither empty nor a lone slash,
      // to size the array.
      int newLength = 0;
      for (var i = baseSegmentLength; i < requestSegments.Length; i++) {
        string segment = requestSegments[i];
        //ignore the first and last segment if they are '/',
        if (segment.Length != 0 && segment != "/") {
          newLength += 1;
        }
      }

      string[] allPathSegments = new string[newLength];

      int location = 0;

      // The second pass strips trailing slashes and unescapes each kept segment. E.g. base /svc/
      // gives {"/","svc/"}, and request /svc/$batch then yields {"$batch"}.
      for (var i = baseSegmentLength; i < requestSegments.Length; i++) {
        string localSegment = requestSegments[i];

        if (localSegment.Length != 0 && localSegment != "/") {
          //remove the trailing '/' from directory names.
          if (localSegment[localSegment.Length - 1] == '/') {
            localSegment = localSegment.Substring(0, localSegment.Length - 1);
          }
          // store the value.
          allPathSegments[location++] = Uri.UnescapeDataString(localSegment);
        }
      }
      // Only the first segment after the base decides the result; a request equal to the base
      // gives an empty array and is not a batch.
      if (allPathSegments.Length !=0 && allPathSegments[0] == "$batch") {
        isBatch = true;
      }
      return isBatch;
    }

    public WCFDSEndPointReflector() {
      _serviceName = null;
      _methodName = null;
      _header = null;
    }
    public string getWebServiceName() {
      return _serviceName;
    }

    /// <summary>
    /// No WSDL port is known for these endpoints.
    /// </summary>
    public string getWSDLPort() {
      return null;
    }

    public string getOperationName() {
      return _methodName;
    }

    /// <summary>
    /// Returns the same base-path name as getWebServiceName.
    /// </summary>
    public string getTransportURL() {
      try {
        return _serviceName;
      } catch (Exception exp) {
        Log.Trace(exp, "Failed to get endpoint uri");
      }
      return null;
    }

    public string getHeader() {
      return _header;
    }
  }
}
