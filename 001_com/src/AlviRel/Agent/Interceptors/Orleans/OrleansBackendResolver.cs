/*
 * Resolves the backend of an Orleans client call as a custom exit point, identified only by the
 * target silo's address. The constructor does all the extraction. The silo endpoint comes from the
 * invoked gateway connection object, and the target grain identity comes from the first parameter,
 * read as an Orleans message. A failure in either step is logged and leaves that field null.
 * identifyBackendHost passes the silo address to findBackendInfo, and the identifying properties
 * and display name both use it under the Address key.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Agent.Interceptors.Orleans {
  /// <summary>
  /// Backend Resolver to be used with OrleansClientInterceptor
  /// </summary>
  internal class OrleansBackendResolver : AFastBackendResolver {
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.OrleansBackendResolver");

    private bool reportedGatewayConnectionErrors = false;
    private bool reportedMessageErrors = false;

    private string targetSiloAddress;
    public string TargetSiloAddress => targetSiloAddress;

    private string targetGrain;
    public string TargetGrain => targetGrain;

    public OrleansBackendResolver(object invokedObject, object[] paramValues) {
      // get target silo
      try {
        var gatewayConnection = new GatewayConnectionReflector(invokedObject);
        this.targetSiloAddress = gatewayConnection.Silo?.ToEndpointString();
      }
      catch (Exception e) {
        Log.Log(reportedGatewayConnectionErrors ? LogLevel.Trace : LogLevel.Warn, e,
          "Cannot get property from Orleans gateway connection");
        reportedGatewayConnectionErrors = true;
      }

      try {
        var message = new MessageReflector(paramValues[0]);
        var grainInterfaceId = message.GrainInterfaceId;
        var grainMethodId = message.GrainMethodId;
        this.targetGrain = message.TargetGrainIdentityString;
      }
      catch (Exception e) {
        Log.Log(reportedMessageErrors ? LogLevel.Trace : LogLevel.Warn, e,
          "Cannot get property from Orleans message");
        reportedMessageErrors = true;
      }
    }

    public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject) {
      return null;
    }

    public override void identifyBackendHost(object invokedObject, string className, string methodName,
      object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore exitCallTracker,
      CurrentExitCall exitCall) {
      findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall,
        targetSiloAddress);
    }

    public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall,
      object invokedObject) {
      return null;
    }

    protected internal override string generateDisplayName(object invokedObject, string className, string methodName,
      object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall,
      ADMap<string, string> identifyingProperties, ADMap<string, string> metaData) {
      return $"Orleans Silo {identifyingProperties.get("Address")}";
    }

    protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject,
      string className, string methodName, object[] paramValues, Exception thrownException, object returnValue,
      CurrentExitCall exitCall) {
      // The silo address is the only identifying property; the grain does not take part.
      return new ADHashMap<string, string> {["Address"] = targetSiloAddress};
    }

    protected internal override TransactionExitPointType? getExitPointType() {
      return TransactionExitPointType.CUSTOM;
    }

    /// <summary>
    /// Static helper for outgoing calls. It does nothing for a null or empty header. If the message
    /// has no request context yet, it creates a one-entry dictionary and assigns it back, so the
    /// added value travels with the message.
    /// </summary>
    public static void AddCorrelationHeader(object messageObject, string correlationHeader) {
      if (string.IsNullOrEmpty(correlationHeader)) {
        return;
      }

      var message = new MessageReflector(messageObject);
      var requestContext = message.RequestContextData;
      if (requestContext == null) {
        requestContext = new Dictionary<string, object>(1);
        message.RequestContextData = requestContext;
      }
      // Uses the same namespaced key that OrleansSiloPayload reads on the silo side.
      requestContext.Add(OrleansSiloPayload.NAMESPACED_CORRELATION_GLOBAL_HEADER, correlationHeader);
    }
  }
}
