/*
 * Declares agent disable state fed from several sources, each with its own setter: node property,
 * config channel, JVM property, data channel and app config level. Queries report whole-agent,
 * all-metric and JVM-metric reporting state.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config
{
    public interface IAgentDisableManager
    {
        /// <summary>
        /// The only whole-agent query, fed by three setters: node property, data channel and app
        /// config level.
        /// </summary>
        bool isAgentDisabled();

        void setAgentDisabledByNodeProperty(bool agentDisabledByNodeProperty);
        void setAllMetricReportingDisabledByConfigChannel(bool allMetricReportingDisabledByConfigChannel);

        void setJvmMetricReportingDisabledByProperty(bool jvmMetricReportingDisabledByProperty);
      
        bool isAgentMetricReportingDisabled();
        bool isAgentJvmMetricReportingDisabled();
        bool isJvmMetricReportingDisabledByProperty();
        bool isAllMetricReportingDisabledByConfigChannel();

        void setAgentDisabledByDataChannel(bool b);
 
        void setAgentDisabledAtAppConfigLevel(bool agentDisabled);

    }
}
