using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    ///<summary>
    /// Callgraph configuration listener. This class deals with changes to the Callgraph configuration
    /// received from controller. This class propagates the changes to CallGraphFilteringConfig
    ///</summary>
    public class CallGraphConfigHandler : IServiceConfigListener, com.alvirel.ee.agent.appagent.kernel.spi.IServicePropertyListener
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.CallGraphConfigHandler");
		private readonly CallGraphFilteringConfig callGraphFilteringConfig;
      
        /// <summary>
        /// The config timestamp
        /// </summary>
        private long configTimeStamp = 0;

        /// <summary>
        /// Assigns the argument to a private field and initializes the properties.
        /// </summary>
        /// <param name="callGraphFilteringConfig"></param>
        /// <param name="samplingRateMSecs"></param>
        /// <param name="showPkgInCG"></param>
        /// <param name="dontShowPkgInCG"></param>
		public CallGraphConfigHandler(CallGraphFilteringConfig callGraphFilteringConfig, string samplingRateMSecs, string showPkgInCG, string dontShowPkgInCG)
		{
			// The filtering config must be assigned before initProperties runs, because each
			// servicePropertyChanged call writes straight into it.
			this.callGraphFilteringConfig = callGraphFilteringConfig;
			initProperties(samplingRateMSecs, showPkgInCG, dontShowPkgInCG);
		}

		/// <summary>
		/// Initializeis the CallGraph config properties. This method sets the config properties.
		/// </summary>
		/// <param name="samplingRateMSecs"></param>
		/// <param name="showPkgInCG"></param>
		/// <param name="dontShowPkgInCG"></param>
        private void initProperties(string samplingRateMSecs, string showPkgInCG, string dontShowPkgInCG)
        {
            // The local startup values pass through the same path as controller pushes, so an
            // empty value here clears the override or the local package list.
            String serviceName = "SnapshotService";
            servicePropertyChanged(serviceName, "callgraph-granularity-in-ms", samplingRateMSecs);
            servicePropertyChanged(serviceName, "show-packages", showPkgInCG);
            servicePropertyChanged(serviceName, "dont-show-packages", dontShowPkgInCG);
        }

        /// <summary>
        /// <para>Sets the config timestamp in the request parameter</para>
        /// <para>If request - <example>appAgentConfigRequest</example> - has a full config update request, then timestamp is set to -1 </para>
        /// </summary>
        /// <param name="appAgentConfigRequest"></param>
		public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
		{
		    // A full update sends -1 rather than the last known timestamp, so the controller
		    // cannot treat this agent as up to date and skip the resend.
		    if (appAgentConfigRequest.isFullConfigUpdateRequested())
		    {
                appAgentConfigRequest.setApplicationConfigTimestamp(-1);   
		        return;
		    }
			// Stays 0 until serviceConfigChanged has applied a configuration with a timestamp.
			appAgentConfigRequest.setApplicationConfigTimestamp(configTimeStamp);
		}
      
        /// <summary>
        /// <para>Updates the configuration properties based on controller change events</para>
        /// <para>The details are as follows :</para>
        /// <para><example>callgraph-granularity-in-ms</example> - Sets the sampling rate of call graph</para>
        /// <para><example>show-packages</example> - Sets the packages which are always visible in snapshot call graph</para>
        /// <para><example>dont-show-packages</example> - Sets the packages which are not visible in snapshot call graph</para>
        /// <para><example>monitored-app-is-controller</example> - Sets whether controller is monitored in call graph or not.</para>
        /// </summary>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        /// <param name="newPropertyValue"></param>
		public virtual void servicePropertyChanged(String serviceName, String propertyName, String newPropertyValue)
        {
            logger.Info($"Call Graph Config Changed  {propertyName}  Value -{newPropertyValue}");
			// Property names are matched case-sensitively, and an unknown name is logged but
			// otherwise ignored.
			if (propertyName.Equals("callgraph-granularity-in-ms"))
			{
				callGraphFilteringConfig.setOverrideSamplingRate(newPropertyValue);
			}
			else if (propertyName.Equals("show-packages"))
			{
				callGraphFilteringConfig.resetAlwaysShowConfiguration(newPropertyValue);
			}
			else if (propertyName.Equals("dont-show-packages"))
			{
				// Only the local exclude list is replaced; the controller-sent excludes in
				// resetExcludeConfiguration stay in force.
				callGraphFilteringConfig.resetLocalExcludeConfiguration(newPropertyValue, true);
			}
			else if (propertyName.Equals("monitored-app-is-controller"))
			{
				// An unparsable value is read as false.
				callGraphFilteringConfig.setMonitoredAppIsController(StringOperations.safeParseBoolean(newPropertyValue, false));
			}
		}

		/// <summary>
		/// <para>Apply the configuration changes received from controller to the callgraph snapshot properties</para>
		/// <para>The config propeties set in this method are :</para>
		/// <para>Sampling interval</para>
		/// <para>Show Raw SQL flag</para>
		/// <para>Min duration in ms for JDBC calls</para>
		/// <para>Exclude/Ignore packages</para>
		/// <para>Always Show packages</para>
		/// <para>Quiet time post SLA failure</para>
		/// </summary> 
		/// <param name="serviceConfigData"></param>
		public virtual void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
		{
			ApplicationConfiguration applicationConfiguration = serviceConfigData.getApplicationConfiguration();
			if (applicationConfiguration == null)
			{
				// A request with no application configuration leaves every setting and the stored
				// timestamp as they were.
				return;
			}
			CallGraphConfiguration cgConfig = applicationConfiguration.getCallGraphConfiguration();
			// The timestamp is stored before the settings are applied, so it is recorded even if a
			// later setter throws.
			configTimeStamp = applicationConfiguration.getLastModificationTimestamp();
			callGraphFilteringConfig.setSlaQuietTime(applicationConfiguration.getSnapshotQuietTimePostSLAFailureInMinutes());
			callGraphFilteringConfig.setSamplingInterval(cgConfig.getSamplingRateInMilliSeconds());
			callGraphFilteringConfig.setShowRawSQL(cgConfig.isRawSQL());
			callGraphFilteringConfig.setMinDurationForJDBCCalls(cgConfig.getMinDurationForJDBCCallsInMilliSeconds());
			callGraphFilteringConfig.resetExcludeConfiguration(cgConfig.getExcludedPackages());
			// The controller sends excludes and always-show lists as whole lists, so each call
			// replaces the previous list rather than adding to it.
			callGraphFilteringConfig.resetAlwaysShowPackages(cgConfig.getIncludedPackages());
		}
	}
}
