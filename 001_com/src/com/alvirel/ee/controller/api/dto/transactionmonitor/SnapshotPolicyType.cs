namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    /// <summary>
    /// The user experiences is a classification of each individual business transaction invocation.
    /// NORMAL is the normal or desirable case where the invocation did not exceed a threshold and did not fail.
    /// SLOW indicates the invocation exceeded its (SLOW) threshold without exceeding the largerone (VERY_SLOW).
    /// VERY SLOW indicates the invocation exceeded its threshold and the larger one, but did not fail.
    /// ERROR indicates that the invocation did not complete because it raised an unhandledexception. It could have exceeded no thresholds or it may
    /// have exceeded one or both of them.
    /// BUSINESS_ERROR indicates the invocation did not complete because it raised an exception that was deemed erroneous by the error criteria for the BT.
    /// </summary>
    public enum RequestUserExperience
    {
        /// <summary>
        /// STALL is not described in the summary above; values are positional, so append new kinds
        /// after BUSINESS_ERROR.
        /// </summary>
        NORMAL, SLOW, VERY_SLOW, ERROR, STALL, BUSINESS_ERROR
    }

    /// <summary>
    /// Snapshot policy values follow declaration order across all four lines, so any insertion
    /// renumbers every later policy. SLA_FAILURE is zero and the default.
    /// </summary>
    public enum SnapshotPolicy
    {
        SLA_FAILURE, TIME_SAMPLING, ERROR_SAMPLING, STALL_SAMPLING, OCCURRENCE_SAMPLING,
        ON_DEMAND, HOTSPOT, HOTSPOT_LEARN, APPLICATION_STARTUP, SLOW_DIAGNOSTIC_SESSION,
        ERROR_DIAGNOSTIC_SESSION, POLICY_FAILURE_DIAGNOSTIC_SESSION, DIAGNOSTIC_SESSION,
        INFLIGHT_SLOW_SESSION, CROSS_APP_POLICY, CONTINUING
    }
}
