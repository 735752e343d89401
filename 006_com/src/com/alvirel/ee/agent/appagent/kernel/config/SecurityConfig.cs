/*
 * Keeps six process-wide switches that turn off kinds of data capture, and applies them to
 * configuration responses received by the agent. propertyChanged parses a property value into
 * feature tokens, resets the switches and then sets the ones named, and marks the object
 * initialized once it finishes. After that, further property changes are only logged.
 * filterConfiguration does nothing until that mark is set; from then on it rewrites request
 * properties, the call-graph raw SQL setting, data gatherer lists, custom exit point gatherers and
 * info points according to the switches.
 */
using AlviRel.Coordinator;
using AlviRel.Coordinator.Instrumentors;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety.collections;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.util.log4j;
using com.alvirel.ee.controller;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.util.org.apache.log4j;
using com.ralbevel.ee.dto.pb;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.kernel.config
{
  public class SecurityConfig : IPropertyChangeListener
  {
    public static readonly string DISABLED_FEATURES = CoordinatorService.uf.d(2, 1880731352, null);
    private static dd logger = dd.rr(LogContext.SECURITY);
    /// <summary>
    /// Created when the type loads and returned by getInstance; the all-on and all-off branches of
    /// propertyChanged write to this object, while the per-feature branch writes to the object
    /// receiving the call.
    /// </summary>
    private static readonly SecurityConfig instance = new SecurityConfig();
    /// <summary>
    /// All six flags start false, so every kind of capture stays enabled until a property change is
    /// processed.
    /// </summary>
    internal bool logRequestPayloadDisabled;
    internal bool rawSQLCaptureDisabled;
    internal bool customExitSnapDataDisabled;
    internal bool methodInvocationDataGathererDisabled;
    internal bool httpDataGathererDisabled;
    internal bool infoPointsDisabled;
    /// <summary>
    /// Its g field is read by isInitialized and set true at the end of propertyChanged, which makes
    /// processing one-shot.
    /// </summary>
    private com.alvirel.ee.util.logging.vb.c initializationState = new com.alvirel.ee.util.logging.vb.c();

    public SecurityConfig()
    {
    }

    public static SecurityConfig getInstance() => SecurityConfig.instance;

    /// <summary>
    /// Gives a uniform baseline, so a feature that is absent from a new property value never keeps
    /// a flag set earlier.
    /// </summary>
    private void setAll(bool disabled)
    {
      this.logRequestPayloadDisabled = disabled;
      this.rawSQLCaptureDisabled = disabled;
      this.customExitSnapDataDisabled = disabled;
      this.methodInvocationDataGathererDisabled = disabled;
      this.httpDataGathererDisabled = disabled;
      this.infoPointsDisabled = disabled;
    }

    public virtual bool isLogRequestPayloadDisabled() => this.logRequestPayloadDisabled;

    public virtual bool isRawSQLCaptureDisabled() => this.rawSQLCaptureDisabled;

    public virtual bool isCustomExitSnapDataDisabled() => this.customExitSnapDataDisabled;

    public virtual bool isMethodInvocationDataGathererDisabled() => this.methodInvocationDataGathererDisabled;

    public virtual bool isHttpDataGathererDisabled() => this.httpDataGathererDisabled;

    public virtual bool isInfoPointsDisabled() => this.infoPointsDisabled;

    /// <summary>
    /// The synchronized attribute locks on the object, so two concurrent changes cannot interleave
    /// the reset with the per-feature updates.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public virtual void propertyChanged(string propertyName, string newPropertyValue)
    {
      // Once initialized, later values are logged at debug level and dropped, so the flags keep
      // the first processed configuration.
      if (this.initializationState.g)
      {
        SecurityConfig.logger.debug(AzureQueueEntryInstrumentor.o(2, 1185802150, 6, typeof (AAppAgentCustomAction)) + propertyName + CoordinatorService.uf.d(0, 1880728281, null));
        return;
      }
      SecurityConfig.logger.info(CustomActivityNamingRule.u(11L, 1, 1655670441, 6L) + propertyName + ty.j(null, 12, 5, 1277670330) + newPropertyValue + CoordinatorService.uf.d(3, 1880734198, null));
      no<string> features = ox.ba(ox.qr(newPropertyValue)) as no<string>;
      // The first check takes precedence: a value that holds both marker tokens clears every flag
      // instead of setting them all.
      if (features.ww() || features.Contains(we.o(737623534, 4, 10)))
      {
        SecurityConfig.instance.setAll(false);
      }
      else if (features.Contains(yi.l(null, 1289250493, 'Ý', 3)))
      {
        SecurityConfig.instance.setAll(true);
      }
      else
      {
        // A value naming two recognised features ends with exactly those two flags true; the other
        // four stay false from this reset.
        SecurityConfig.instance.setAll(false);
        IEnumerator<string> enumerator = features.GetEnumerator();
        try
        {
          while (enumerator.MoveNext())
          {
            // Tokens are trimmed before comparison, so spaces around list entries still match.
            string feature = enumerator.Current.Trim();
            if (feature.Equals(br.s(1, 12, 11, 1011693775)))
              this.logRequestPayloadDisabled = true;
            else if (feature.Equals(ty.j(null, 1, 5, 1277670210)))
              this.rawSQLCaptureDisabled = true;
            else if (feature.Equals(AzureQueueEntryInstrumentor.o(4, 1185802231, 3, typeof (HttpErrorReturnCode))))
              this.customExitSnapDataDisabled = true;
            else if (feature.Equals(ha.p(15L, 2, 1859158514)))
              this.methodInvocationDataGathererDisabled = true;
            else if (feature.Equals(yi.l(null, 1289250532, 'Û', 8)))
              this.httpDataGathererDisabled = true;
            else if (feature.Equals(br.s(6, 21, 2, 1011693641)))
              this.infoPointsDisabled = true;
            else
              SecurityConfig.logger.warn(yi.l(null, 1289250311, '\u0015', 1) + feature + ErrorConfiguration.j(4, 847564245, typeof (AgentSchedulerManagerInstance), '\u0094') + propertyName + br.s(4, 15, 7, 1011693630));
          }
        }
        finally
        {
          // Disposing the enumerator in finally releases it even if a comparison or log call
          // throws.
          enumerator.Dispose();
        }
      }
      SecurityConfig.logger.info(SecurityConfig.instance.ToString());
      // This is set only after the flags are final; if an exception escapes earlier, the object
      // stays uninitialized and the next change is processed in full.
      this.initializationState.g = true;
    }

    /// <summary>
    /// Concatenates all six flag values between fixed text segments; the result is logged after
    /// each processed change.
    /// </summary>
    public override string ToString() => CoordinatorService.uf.d(4, 1880730715, null) + this.logRequestPayloadDisabled + ha.p(13L, 2, 1859159622) + this.rawSQLCaptureDisabled + we.o(737622255, 1, 0) + this.customExitSnapDataDisabled + yi.l(null, 1289247109, '\u009D', 6) + this.methodInvocationDataGathererDisabled + ErrorConfiguration.j(3, 847563847, typeof (MatchCriteria), '\u0088') + this.httpDataGathererDisabled + br.s(1, 19, 8, 1011695397) + this.infoPointsDisabled + CustomActivityNamingRule.u(0L, 4, 1655671176, 1L);

    public virtual bool isInitialized() => this.initializationState.g;

    /// <summary>
    /// Each block below checks its own flags and its own part of configResponse, so any mix of
    /// disabled features can be applied in one pass.
    /// </summary>
    public virtual void filterConfiguration(py configResponse)
    {
      if (this.isInitialized())
      {
        // An exception in any block is logged as a warning; blocks already applied keep their
        // changes and later blocks are skipped.
        try
        {
          if (this.isRawSQLCaptureDisabled() || this.isLogRequestPayloadDisabled())
          {
            // Entered when either flag is set, because both values live in the same request
            // property pairs; a missing pair array yields an empty map.
            if (configResponse.e() is fw requestConfig)
            {
              ns<string, string> properties = new nv<string, string>();
              if (requestConfig.oo() != null)
              {
                NameValuePair[] nameValuePairArray = requestConfig.oo();
                for (int index = 0; index < nameValuePairArray.Length; ++index)
                {
                  NameValuePair pair = nameValuePairArray[index];
                  properties.t(pair.getName(), pair.getValue());
                }
              }
              if (this.isLogRequestPayloadDisabled())
              {
                string payloadValue = properties.e(uu.bw);
                // The value is rewritten only if present and not already equal to the target
                // literal, so repeated filtering logs nothing new.
                if (payloadValue is string && !payloadValue.Equals(AzureQueueEntryInstrumentor.o(5, 1185805718, 0, typeof (TimeAndCount))))
                {
                  SecurityConfig.logger.info(we.o(737625457, 0, 5) + uu.bw + we.o(737625442, 8, 11));
                  properties.t(uu.bw, AzureQueueEntryInstrumentor.o(4, 1185805719, 9, typeof (IBootMemoryUsageProvider)));
                }
              }
              // The value is read even when only the payload flag is set, but it is changed only
              // when raw SQL capture is disabled.
              string rawSqlValue = properties.e(uu.vj);
              if (this.isRawSQLCaptureDisabled() && rawSqlValue != null && !rawSqlValue.Equals(AzureQueueEntryInstrumentor.o(8, 1185805723, 3, typeof (com.alvirel.ee.controller.api.dto.transactionmonitor.StackTrace))))
              {
                SecurityConfig.logger.info(we.o(737625459, 2, 11) + uu.vj + we.o(737625442, 8, 3));
                properties.t(uu.vj, AzureQueueEntryInstrumentor.o(3, 1185805712, 4, typeof (RequestDataStoreMetadata)));
              }
              // Rebuilds the pair array from the edited map and hands it back through qv, so the
              // response carries the rewritten values.
              NameValuePair[] nameValuePairs = new NameValuePair[properties.n];
              int num = 0;
              IEnumerator<string> enumerator = properties.d.GetEnumerator();
              try
              {
                while (enumerator.MoveNext())
                {
                  string current = enumerator.Current;
                  nameValuePairs[num++] = new NameValuePair(current, properties.e(current));
                }
              }
              finally
              {
                enumerator?.Dispose();
              }
              requestConfig.qv(nameValuePairs);
            }
          }
          // Separate from the request properties: it also switches off raw SQL in the call graph
          // configuration when one is present.
          if (this.isRawSQLCaptureDisabled())
          {
            object configObject = configResponse.d();
            if (configObject is ApplicationConfiguration applicationConfiguration)
            {
              CallGraphConfiguration callGraphConfiguration = applicationConfiguration.getCallGraphConfiguration() as CallGraphConfiguration;
              if (callGraphConfiguration != null)
              {
                SecurityConfig.logger.info(CustomExitPointDefinition.k(0L, 1, 543356600));
                callGraphConfiguration.setRawSQL(false);
              }
            }
          }
          // Filters the gatherer list. For example, [HTTP a, POJO b, other c] with only HTTP
          // disabled becomes [b, c], in the original order.
          if (this.isHttpDataGathererDisabled() || this.isMethodInvocationDataGathererDisabled())
          {
            if (configResponse.o() is jo dataGathererResponse)
            {
              ICollection<ADataGathererConfig> dataGathererConfigs = dataGathererResponse.gg();
              List<ADataGathererConfig> keptConfigs = new List<ADataGathererConfig>();
              if (dataGathererConfigs != null)
              {
                foreach (ADataGathererConfig dataGathererConfig in dataGathererConfigs)
                {
                  if (dataGathererConfig is HTTPRequestDataGathererConfig && this.isHttpDataGathererDisabled())
                    SecurityConfig.logger.info(AzureQueueEntryInstrumentor.o(6, 1185801831, 9, typeof (AMetricSubscriber)) + dataGathererConfig.getName());
                  else if (dataGathererConfig is POJODataGathererConfig && this.isMethodInvocationDataGathererDisabled())
                    SecurityConfig.logger.info(ty.j(null, 9, 2, 1277670503) + dataGathererConfig.getName());
                  else
                    keptConfigs.Add(dataGathererConfig);
                }
                // The list is replaced only when the response had one; a null list is left
                // untouched.
                dataGathererResponse.kk(keptConfigs);
              }
            }
          }
          // Custom exit points keep their instrumentation but lose every gatherer, because each
          // one receives an empty configuration array.
          if (this.isCustomExitSnapDataDisabled() && configResponse.vv() != null)
          {
            SecurityConfig.logger.info(ha.p(10L, 0, 1859159705));
            object customExitPoints = configResponse.vv().rr();
            // Only a collection of CustomExitPointDefinition is handled; any other shape passes
            // through unchanged.
            if (customExitPoints is ICollection<CustomExitPointDefinition> customExitPointDefinitions)
            {
              foreach (CustomExitPointDefinition customExitPointDefinition in customExitPointDefinitions)
                customExitPointDefinition.getInstrumentationPoint().setDataGathererConfigurations(new MethodInvocationDataGathererConfig[0]);
            }
          }
          if (this.isInfoPointsDisabled())
          {
            // When the response part is of type fj, its info point gatherers are replaced with an
            // empty list; otherwise nothing changes.
            fj infoPointResponse = configResponse.m() as fj;
            if (infoPointResponse != null)
            {
              SecurityConfig.logger.info(CoordinatorService.uf.d(6, 1880731331, null));
              infoPointResponse.yy(new List<InfoPointGathererConfig>());
            }
          }
        }
        catch (Exception ex)
        {
          SecurityConfig.logger.warn(we.o(737625419, 0, 7), ex);
        }
      }
      else
        SecurityConfig.logger.debug(we.o(737625591, 1, 1));
    }
  }
}
