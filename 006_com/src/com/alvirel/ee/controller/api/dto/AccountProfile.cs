/*
 * Plain serializable record of an account's profile. It holds data retention, supported agent
 * types, trial start and end, limits on business transactions, nodes, applications and policies,
 * an edition string, a modification timestamp and a long row of on/off feature switches. Each
 * field is reached only through its own virtual getter and setter, with no checks and no
 * cross-field rules, and ToString dumps every field on one line. Because no constructor sets
 * anything, an unset profile reads as all switches false, all numbers 0, both dates
 * DateTime.MinValue and edition null.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.collections;
using System;

namespace com.alvirel.ee.controller.api.dto
{
    using AgentType = com.alvirel.ee.controller.api.constants.AgentType;

    [Serializable]
    public class AccountProfile : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private new const long serialVersionUID = 1L;

        /// <summary>
        /// Counted in minutes, so a week of retention is 7 * 24 * 60 = 10080.
        /// </summary>
        private int dataRetentionInMinutes;

        /// <summary>
        /// The element type is nullable, so the array can hold null entries alongside AgentType
        /// values.
        /// </summary>
        private AgentType?[] agentTypesSupported;

        private bool automationEnabled;
        private bool azureAutoScalingEnabled;

        private bool systemsPanelEnabled;
        private bool memoryMonitoringEnabled;
        /// <summary>
        /// DateTime is a value type, so an unset trial date reads as DateTime.MinValue rather than
        /// null, and callers cannot tell "not set" apart from that value.
        /// </summary>
        private DateTime startDateOfTrial;
        private DateTime endDateOfTrial;
        /// <summary>
        /// The limits are plain ints with no range check; 0 is also what an unset profile reports.
        /// </summary>
        private int businessTransactionLimit;
        private int nodeLimit;

        /// <summary>
        /// From here to metricBrowserEnabled each switch is independent, and setting one never
        /// changes another. For example, turning snapshotsEnabled off leaves
        /// snapshotsWithFullCallGraphsEnabled as it was.
        /// </summary>
        private bool transactionCorrelationEnabled;
        private bool snapshotsEnabled;
        private bool snapshotsWithFullCallGraphsEnabled;
        private bool automaticSnapshotsForSlowAndErrorRequestsEnabled;
        private bool sqlDiagnosticsEnabled;
        private bool hardwareMonitoringEnabled;
        private bool jvmMonitoringEnabled;
        private bool clrMonitoringEnabled;
        private bool endUserExperienceMonitoringEnabled;
        private bool backendDetectionEnabled;
        private bool errorMonitoringEnabled;
        private bool customDashboardsEnabled;
        private bool reportingEnabled;
        private bool baselinesEnabled;
        private bool advancedAnalysisEnabled;
        private bool policiesEnabled;
        private bool alertingEnabled;
        private bool informationPointsEnabled;
        private bool topCallsEnabled;
        private bool problemsEnabled;
        private bool informationalEventsEnabled;
        private bool metricBrowserEnabled;

        // profile last modified
        private long timestamp;

        private bool dataCollectorsEnabled;
        private bool customExitPointsEnabled;
        // 5.1
        private bool restAPIEnabled;

        //5.3
        private int maxApplications;
        private int maxPolicies;

        // 6.0
        private string edition;


        public virtual int getDataRetentionInMinutes()
        {
            return dataRetentionInMinutes;
        }

        /// <summary>
        /// Stored as given; zero or negative values are not rejected.
        /// </summary>
        public virtual void setDataRetentionInMinutes(int dataRetentionInMinutes)
        {
            this.dataRetentionInMinutes = dataRetentionInMinutes;
        }

        /// <summary>
        /// Returns the stored array itself, so changing its elements changes this profile too.
        /// </summary>
        public virtual AgentType?[] getAgentTypesSupported()
        {
            return agentTypesSupported;
        }

        /// <summary>
        /// Keeps the caller's array reference without copying it, so later changes made through
        /// that reference show up through the getter.
        /// </summary>
        public virtual void setAgentTypesSupported(AgentType?[] agentTypesSupported)
        {
            this.agentTypesSupported = agentTypesSupported;
        }

        public virtual bool isAutomationEnabled()
        {
            return automationEnabled;
        }

        public virtual void setAutomationEnabled(bool automationEnabled)
        {
            this.automationEnabled = automationEnabled;
        }

        public virtual bool isAzureAutoScalingEnabled()
        {
            return azureAutoScalingEnabled;
        }

        public virtual void setAzureAutoScalingEnabled(bool azureAutoScalingEnabled)
        {
            this.azureAutoScalingEnabled = azureAutoScalingEnabled;
        }

        public virtual bool isSystemsPanelEnabled()
        {
            return systemsPanelEnabled;
        }

        public virtual void setSystemsPanelEnabled(bool systemsPanelEnabled)
        {
            this.systemsPanelEnabled = systemsPanelEnabled;
        }

        public virtual bool isMemoryMonitoringEnabled()
        {
            return memoryMonitoringEnabled;
        }

        public virtual void setMemoryMonitoringEnabled(bool memoryMonitoringEnabled)
        {
            this.memoryMonitoringEnabled = memoryMonitoringEnabled;
        }



        public virtual DateTime getStartDateOfTrial()
        {
            return startDateOfTrial;
        }

        /// <summary>
        /// Start and end are stored separately, and nothing checks that the end falls after the
        /// start.
        /// </summary>
        public virtual void setStartDateOfTrial(DateTime startDateOfTrial)
        {
            this.startDateOfTrial = startDateOfTrial;
        }

        public virtual DateTime getEndDateOfTrial()
        {
            return endDateOfTrial;
        }

        public virtual void setEndDateOfTrial(DateTime endDateOfTrial)
        {
            this.endDateOfTrial = endDateOfTrial;
        }

        public virtual int getBusinessTransactionLimit()
        {
            return businessTransactionLimit;
        }

        public virtual void setBusinessTransactionLimit(int businessTransactionLimit)
        {
            this.businessTransactionLimit = businessTransactionLimit;
        }

        public virtual int getNodeLimit()
        {
            return nodeLimit;
        }

        /// <summary>
        /// No check ties this to businessTransactionLimit or maxApplications; each limit is stored
        /// on its own.
        /// </summary>
        public virtual void setNodeLimit(int nodeLimit)
        {
            this.nodeLimit = nodeLimit;
        }

        public virtual bool isTransactionCorrelationEnabled()
        {
            return transactionCorrelationEnabled;
        }

        public virtual void setTransactionCorrelationEnabled(bool transactionCorrelationEnabled)
        {
            this.transactionCorrelationEnabled = transactionCorrelationEnabled;
        }

        public virtual bool isSnapshotsEnabled()
        {
            return snapshotsEnabled;
        }

        public virtual void setSnapshotsEnabled(bool snapshotsEnabled)
        {
            this.snapshotsEnabled = snapshotsEnabled;
        }

        /// <summary>
        /// Independent of isSnapshotsEnabled; no setter in this class couples the two.
        /// </summary>
        public virtual bool isSnapshotsWithFullCallGraphsEnabled()
        {
            return snapshotsWithFullCallGraphsEnabled;
        }

        public virtual void setSnapshotsWithFullCallGraphsEnabled(bool snapshotsWithFullCallGraphsEnabled)
        {
            this.snapshotsWithFullCallGraphsEnabled = snapshotsWithFullCallGraphsEnabled;
        }

        public virtual bool isAutomaticSnapshotsForSlowAndErrorRequestsEnabled()
        {
            return automaticSnapshotsForSlowAndErrorRequestsEnabled;
        }

        public virtual void setAutomaticSnapshotsForSlowAndErrorRequestsEnabled(bool automaticSnapshotsForSlowAndErrorRequestsEnabled)
        {
            this.automaticSnapshotsForSlowAndErrorRequestsEnabled = automaticSnapshotsForSlowAndErrorRequestsEnabled;
        }

        public virtual bool isSqlDiagnosticsEnabled()
        {
            return sqlDiagnosticsEnabled;
        }

        public virtual void setSqlDiagnosticsEnabled(bool sqlDiagnosticsEnabled)
        {
            this.sqlDiagnosticsEnabled = sqlDiagnosticsEnabled;
        }

        public virtual bool isHardwareMonitoringEnabled()
        {
            return hardwareMonitoringEnabled;
        }

        public virtual void setHardwareMonitoringEnabled(bool hardwareMonitoringEnabled)
        {
            this.hardwareMonitoringEnabled = hardwareMonitoringEnabled;
        }

        public virtual bool isJvmMonitoringEnabled()
        {
            return jvmMonitoringEnabled;
        }

        public virtual void setJvmMonitoringEnabled(bool jvmMonitoringEnabled)
        {
            this.jvmMonitoringEnabled = jvmMonitoringEnabled;
        }

        public virtual bool isClrMonitoringEnabled()
        {
            return clrMonitoringEnabled;
        }

        public virtual void setClrMonitoringEnabled(bool clrMonitoringEnabled)
        {
            this.clrMonitoringEnabled = clrMonitoringEnabled;
        }

        public virtual bool isEndUserExperienceMonitoringEnabled()
        {
            return endUserExperienceMonitoringEnabled;
        }

        public virtual void setEndUserExperienceMonitoringEnabled(bool endUserExperienceMonitoringEnabled)
        {
            this.endUserExperienceMonitoringEnabled = endUserExperienceMonitoringEnabled;
        }

        public virtual bool isBackendDetectionEnabled()
        {
            return backendDetectionEnabled;
        }

        public virtual void setBackendDetectionEnabled(bool backendDetectionEnabled)
        {
            this.backendDetectionEnabled = backendDetectionEnabled;
        }

        public virtual bool isErrorMonitoringEnabled()
        {
            return errorMonitoringEnabled;
        }

        public virtual void setErrorMonitoringEnabled(bool errorMonitoringEnabled)
        {
            this.errorMonitoringEnabled = errorMonitoringEnabled;
        }

        public virtual bool isCustomDashboardsEnabled()
        {
            return customDashboardsEnabled;
        }

        public virtual void setCustomDashboardsEnabled(bool customDashboardsEnabled)
        {
            this.customDashboardsEnabled = customDashboardsEnabled;
        }

        public virtual bool isReportingEnabled()
        {
            return reportingEnabled;
        }

        public virtual void setReportingEnabled(bool reportingEnabled)
        {
            this.reportingEnabled = reportingEnabled;
        }

        public virtual bool isBaselinesEnabled()
        {
            return baselinesEnabled;
        }

        public virtual void setBaselinesEnabled(bool baselinesEnabled)
        {
            this.baselinesEnabled = baselinesEnabled;
        }

        public virtual bool isAdvancedAnalysisEnabled()
        {
            return advancedAnalysisEnabled;
        }

        public virtual void setAdvancedAnalysisEnabled(bool advancedAnalysisEnabled)
        {
            this.advancedAnalysisEnabled = advancedAnalysisEnabled;
        }

        public virtual bool isPoliciesEnabled()
        {
            return policiesEnabled;
        }

        public virtual void setPoliciesEnabled(bool policiesEnabled)
        {
            this.policiesEnabled = policiesEnabled;
        }

        public virtual bool isAlertingEnabled()
        {
            return alertingEnabled;
        }

        public virtual void setAlertingEnabled(bool alertingEnabled)
        {
            this.alertingEnabled = alertingEnabled;
        }

        public virtual bool isInformationPointsEnabled()
        {
            return informationPointsEnabled;
        }

        public virtual void setInformationPointsEnabled(bool informationPointsEnabled)
        {
            this.informationPointsEnabled = informationPointsEnabled;
        }

        public virtual bool isTopCallsEnabled()
        {
            return topCallsEnabled;
        }

        public virtual void setTopCallsEnabled(bool topCallsEnabled)
        {
            this.topCallsEnabled = topCallsEnabled;
        }

        public virtual bool isProblemsEnabled()
        {
            return problemsEnabled;
        }

        public virtual void setProblemsEnabled(bool problemsEnabled)
        {
            this.problemsEnabled = problemsEnabled;
        }

        public virtual bool isInformationalEventsEnabled()
        {
            return informationalEventsEnabled;
        }

        public virtual void setInformationalEventsEnabled(bool informationalEventsEnabled)
        {
            this.informationalEventsEnabled = informationalEventsEnabled;
        }

        public virtual bool isMetricBrowserEnabled()
        {
            return metricBrowserEnabled;
        }

        public virtual void setMetricBrowserEnabled(bool metricBrowserEnabled)
        {
            this.metricBrowserEnabled = metricBrowserEnabled;
        }

        public virtual long getTimestamp()
        {
            return timestamp;
        }

        /// <summary>
        /// No other setter updates this value, so a caller that changes the profile must set the
        /// timestamp itself.
        /// </summary>
        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual bool isDataCollectorsEnabled()
        {
            return dataCollectorsEnabled;
        }

        public virtual void setDataCollectorsEnabled(bool dataCollectorsEnabled)
        {
            this.dataCollectorsEnabled = dataCollectorsEnabled;
        }

        public virtual bool isCustomExitPointsEnabled()
        {
            return customExitPointsEnabled;
        }

        public virtual void setCustomExitPointsEnabled(bool customExitPointsEnabled)
        {
            this.customExitPointsEnabled = customExitPointsEnabled;
        }

        public virtual bool isRestAPIEnabled()
        {
            return restAPIEnabled;
        }

        public virtual void setRestAPIEnabled(bool restAPIEnabled)
        {
            this.restAPIEnabled = restAPIEnabled;
        }

        /// <summary>
        /// Null until set; ToString then prints nothing after "edition=" because string
        /// concatenation treats null as empty.
        /// </summary>
        public virtual string getEdition()
        {
            return edition;
        }

        public virtual void setEdition(string edition)
        {
            this.edition = edition;
        }

        public virtual int getMaxApplications()
        {
            return maxApplications;
        }

        /// <summary>
        /// Application and policy caps have no range check, so negative values are accepted as they
        /// are.
        /// </summary>
        public virtual void setMaxApplications(int maxApplications)
        {
            this.maxApplications = maxApplications;
        }

        public virtual int getMaxPolicies()
        {
            return maxPolicies;
        }

        public virtual void setMaxPolicies(int maxPolicies)
        {
            this.maxPolicies = maxPolicies;
        }

        /// <summary>
        /// Builds one line listing every field in declaration order. Bools print as True or False,
        /// the dates use the current culture's format, and the agent type array goes through
        /// CollectionHelper.arrayToString. A null edition prints as empty text, so an unset profile
        /// ends with "maxPolicies=0, edition=]".
        /// </summary>
        public override string ToString()
        {
            return "AccountProfile [dataRetentionInMinutes=" + dataRetentionInMinutes + ", agentTypesSupported=" + CollectionHelper.arrayToString(agentTypesSupported) + ", automationEnabled=" + automationEnabled + ", azureAutoScalingEnabled=" + azureAutoScalingEnabled + ", systemsPanelEnabled=" + systemsPanelEnabled + ", memoryMonitoringEnabled=" + memoryMonitoringEnabled + ", startDateOfTrial=" + startDateOfTrial + ", endDateOfTrial=" + endDateOfTrial + ", businessTransactionLimit=" + businessTransactionLimit + ", nodeLimit=" + nodeLimit + ", transactionCorrelationEnabled=" + transactionCorrelationEnabled + ", snapshotsEnabled=" + snapshotsEnabled + ", snapshotsWithFullCallGraphsEnabled=" + snapshotsWithFullCallGraphsEnabled + ", automaticSnapshotsForSlowAndErrorRequestsEnabled=" + automaticSnapshotsForSlowAndErrorRequestsEnabled + ", sqlDiagnosticsEnabled=" + sqlDiagnosticsEnabled + ", hardwareMonitoringEnabled=" + hardwareMonitoringEnabled + ", jvmMonitoringEnabled=" + jvmMonitoringEnabled + ", clrMonitoringEnabled=" + clrMonitoringEnabled + ", endUserExperienceMonitoringEnabled=" + endUserExperienceMonitoringEnabled + ", backendDetectionEnabled=" + backendDetectionEnabled + ", errorMonitoringEnabled=" + errorMonitoringEnabled + ", customDashboardsEnabled=" + customDashboardsEnabled + ", reportingEnabled=" + reportingEnabled + ", baselinesEnabled=" + baselinesEnabled + ", advancedAnalysisEnabled=" + advancedAnalysisEnabled + ", policiesEnabled=" + policiesEnabled + ", alertingEnabled=" + alertingEnabled + ", informationPointsEnabled=" + informationPointsEnabled + ", topCallsEnabled=" + topCallsEnabled + ", problemsEnabled=" + problemsEnabled + ", informationalEventsEnabled=" + informationalEventsEnabled + ", metricBrowserEnabled=" + metricBrowserEnabled + ", timestamp=" + timestamp + ", dataCollectorsEnabled=" + dataCollectorsEnabled + ", customExitPointsEnabled=" + customExitPointsEnabled + ", restAPIEnabled=" + restAPIEnabled + ", maxApplications=" + maxApplications + ", maxPolicies=" + maxPolicies + ", edition=" + edition + "]";
        }
    }

}
