/*
 * Decides whether a servlet request starts or continues a business transaction.
 * acceptAndIdentifyTransaction rejects requests handled by the default static-file servlet class
 * and passes the rest to the base acceptor. On acceptance, it attaches the current request
 * context's servlet request to the new transaction as its payload. The class supplies
 * servlet-specific hooks to the base class: the transaction type, the entry point type, a
 * ServletMatcher built from URI and URI-prefix naming schemes, class-name discovery exclusions,
 * and continuation checks based on trace context and correlation headers. Static helpers mark the
 * request context for deferred identification.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.transactiondefinition;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request; 
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet
{
  public class ServletTransactionAcceptor : ATransactionAcceptor
  {
    private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ServletTransactionAcceptor");
    /// <summary>
    /// Any request whose invoked object class equals this name is treated as static content and is
    /// never accepted.
    /// </summary>
    private const string FILE_SERVLET_CLASS = "org.apache.catalina.servlets.DefaultServlet";
    private readonly IMatchPointRuleMatcher servletMatcher;
    private readonly TraceContextConfiguration traceContextConfiguration;

    /// <summary>
    /// In this constructor, the URI naming scheme is built from the monitor alone, without agent
    /// properties.
    /// </summary>
    public ServletTransactionAcceptor(
      ITransactionMonitor transactionMonitor,
      TraceContextConfiguration traceContextConfiguration)
      : base(transactionMonitor)
    {
      URINamingScheme urlNamingScheme = new URINamingScheme(transactionMonitor);
      URIPrefixNamingScheme prefixNamingScheme = new URIPrefixNamingScheme(transactionMonitor);
      this.servletMatcher = new ServletMatcher(transactionMonitor, urlNamingScheme, prefixNamingScheme);
      this.traceContextConfiguration = traceContextConfiguration;
    }

    /// <summary>
    /// Agent properties go both to the base acceptor and to the URI naming scheme. The endpoint
    /// detector and scheduler manager go only to the base.
    /// </summary>
    public ServletTransactionAcceptor(
      ITransactionMonitor transactionMonitor,
      AgentProperties agentProperties,
      IServiceEndpointDetector sepDelegate,
      IAgentSchedulerManager agentSchedulerManager,
      TraceContextConfiguration traceContextConfiguration)
      : base(transactionMonitor, agentProperties, sepDelegate, agentSchedulerManager)
    {
      URINamingScheme urlNamingScheme = new URINamingScheme(transactionMonitor, agentProperties);
      URIPrefixNamingScheme prefixNamingScheme = new URIPrefixNamingScheme(transactionMonitor);
      this.servletMatcher = new ServletMatcher(transactionMonitor, urlNamingScheme, prefixNamingScheme);
      this.traceContextConfiguration = traceContextConfiguration;
    }

    public override bool acceptAndIdentifyTransaction(
      IMatchPointPayload matchPointPayLoad,
      int transformationId,
      IConfigHolder entryPointDelegate)
    {
      // The cast requires every payload here to be a ServletRequest. Any other type throws
      // InvalidCastException before matching starts.
      if (this.isStaticContentRequest((ServletRequest) matchPointPayLoad))
        return false;
      bool accepted = base.acceptAndIdentifyTransaction(matchPointPayLoad, transformationId, entryPointDelegate);
      if (accepted)
      {
        // The payload attached comes from the request context, not from matchPointPayLoad. With no
        // context, the transaction gets no payload here.
        ICurrentRequestContext requestContext = TransactionMonitoringService.getTransactionMonitor().getCurrentRequestContext();
        if (requestContext != null)
          TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction().setPayload(requestContext.getServletRequest());
      }
      return accepted;
    }

    private bool isStaticContentRequest(ServletRequest matchPointPayLoad)
    {
      return ServletTransactionAcceptor.FILE_SERVLET_CLASS.Equals(matchPointPayLoad.getInvokedObjectClassName());
    }

    /// <summary>
    /// The return type is nullable because the base signature allows no type, but this acceptor
    /// always reports SERVLET.
    /// </summary>
    protected internal override BusinessTransactionType? getBusinessTransactionType()
    {
      return new BusinessTransactionType?(BusinessTransactionType.SERVLET);
    }

    protected internal override string getTransactionEntryPointType()
    {
      return TransactionEntryPointTypeString.SERVLET;
    }

    protected internal override IMatchPointRuleMatcher getEntryPointRuleMatcher()
    {
      return this.servletMatcher;
    }

    protected internal override bool checkForContinuingTransaction(
      IMatchPointPayload payload,
      IBTContext btContext)
    {
      ServletTransactionAcceptor.logger.Trace("checking for continuing servlet transaction");
      ServletRequest servletRequest = (ServletRequest) payload;
      TraceContext traceContext = null;
      // traceparent and tracestate are the W3C Trace Context header names. tracestate may be null
      // and is passed on as is.
      if (this.traceContextConfiguration != null && this.traceContextConfiguration.isPropagationEnabled())
      {
        string traceparent = servletRequest.getHeader("traceparent");
        if (traceparent != null)
        {
          string tracestate = servletRequest.getHeader("tracestate");
          ILogger levelFilter = ServletTransactionAcceptor.logger;
          if (levelFilter.IsDebugEnabled)
            levelFilter.Debug($"Trace context traceparent read {traceparent}, tracestate read {tracestate} from servlet headers");
          traceContext = new TraceContext(traceparent, tracestate);
          // The trace context is stored on btContext before the correlation check, so it stays set
          // even when the method then returns false.
          btContext.setTraceContext(traceContext);
        }
      }
      CorrelationHeaders correlationHeaders = servletRequest.getCorrelationHeaders();
      // Without this correlation header the request is not treated as a continuation. Otherwise
      // processContinuingTransaction decides, using the headers and a trace context that may be
      // null.
      if (correlationHeaders.getRalbevelHeader() == null)
        return false;
      ILogger levelFilter1 = ServletTransactionAcceptor.logger;
      if (levelFilter1.IsDebugEnabled)
        levelFilter1.Debug($"servlet header read [{correlationHeaders}]");
      return this.processContinuingTransaction(correlationHeaders, traceContext);
    }

    protected internal override bool isExcludedFromDiscovery(
      IMatchPointPayload matchPointPayload,
      TransactionMatchPointConfig matchPointConfig)
    {
      // The cast requires the discovery config to be an AgentMatchPointDiscoveryConfig. A request
      // class name found in the excluded set is excluded at once; otherwise the base rules decide.
      ADHashSet<string> excludedClasses = ((AgentMatchPointDiscoveryConfig) matchPointConfig.getDiscoveryConfig()).getExcludedClasses();
      if (excludedClasses != null && excludedClasses.Count > 0 && excludedClasses.contains(((ServletRequest) matchPointPayload).getClassName()))
        return true;
      return base.isExcludedFromDiscovery(matchPointPayload, matchPointConfig);
    }

    /// <summary>
    /// Registers a servlet request context on the monitor and makes subordinate calls create the
    /// transaction. The match rule is saved for deferred identification only when
    /// waitForServletParams is true. When it is false, the only effect is that the must-name flag
    /// is set to false.
    /// </summary>
    public static void deferTransactionIdentification(
      ITransactionMonitor txMonitor,
      ServletMatchRule matchPointRule,
      string initialName,
      bool waitForServletParams)
    {
      // A null monitor falls back to the global one. The two helpers below do the same.
      if (txMonitor == null)
        txMonitor = TransactionMonitoringService.getTransactionMonitor();
      txMonitor.setCurrentRequestContext(TransactionEntryPointTypeString.SERVLET, new BusinessTransactionType?(BusinessTransactionType.SERVLET), matchPointRule, initialName);
      IBTContext btContext = txMonitor.getBTContext();
      btContext.setSubordinateCallCreatesTransaction(true);
      ICurrentRequestContext currentRequestContext = btContext.getCurrentRequestContext();
      currentRequestContext.setServletRequestCallMustNameTransaction(waitForServletParams);
      if (!waitForServletParams)
        return;
      currentRequestContext.setServletMatchRuleRequiringDeferredID(matchPointRule);
    }

    /// <summary>
    /// This variant and the live-mode one below hand all their arguments to the BT context, which
    /// performs the deferral.
    /// </summary>
    public static void deferTransactionIdentificationForTransientBT(
      ITransactionMonitor txMonitor,
      ServletMatchRule matchPointRule,
      string initialName,
      bool waitForServletParams,
      ServletRequest servletRequest)
    {
      if (txMonitor == null)
        txMonitor = TransactionMonitoringService.getTransactionMonitor();
      txMonitor.getBTContext().deferTransactionIdentificationForTransientBT(matchPointRule, initialName, waitForServletParams, servletRequest);
    }

    public static void deferTransactionIdentificationForLiveModeBT(
      ITransactionMonitor txMonitor,
      ServletMatchRule matchPointRule,
      string initialName,
      bool waitForServletParams,
      ServletRequest servletRequest)
    {
      if (txMonitor == null)
        txMonitor = TransactionMonitoringService.getTransactionMonitor();
      txMonitor.getBTContext().deferTransactionIdentificationForLiveModeBT(matchPointRule, initialName, waitForServletParams, servletRequest);
    }
  }
}
