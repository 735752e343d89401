/*
 * Holds two Instrumentation objects and rebuilds each only when the current configuration
 * snapshot's timestamp is newer than the one recorded at its last build. The general one is
 * recreated empty. The info-point one is recreated and filled with one class match for each info
 * point in every container. Separate timestamps mean rebuilding one leaves the other's freshness
 * unchanged.
 */
using System;
using AlviRel.Agent.Conf;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace AlviRel.Coordinator.Instrumentors
{
    /// <summary>
    /// Instrumentor for the configured info points
    /// </summary>
    internal sealed class InfoPointInstrumentor : AInstrumentor
    {
        private Instrumentation instrumentation;

        private Instrumentation infoPointInstrumentation;

        /// <summary>
        /// Starting at DateTime.MinValue makes the first call rebuild whenever the snapshot
        /// timestamp is later than MinValue.
        /// </summary>
        private DateTime instrumentationUpdated = DateTime.MinValue;

        private DateTime infoPointsUpdated = DateTime.MinValue;

        /// <summary>
        /// Return the instrumentation object, rebuilt when the configuration has changed
        /// </summary>
        /// <returns></returns>
        private Instrumentation GetInstrumentation()
        {
            // If the snapshot timestamp is unchanged, the cached object is returned as is, without
            // rebuilding.
            if (this.instrumentationUpdated < InstrumentationConfiguration.Snapshot.Current.Timestamp)
            {
                this.instrumentationUpdated = InstrumentationConfiguration.Snapshot.Current.Timestamp;
                this.instrumentation = CreateInstrumentation(false);
            }
            return this.instrumentation;
        }

        /// <summary>
        /// Builds the class matches of the info points into the instrumentation
        /// </summary>
        /// <returns></returns>
        private Instrumentation GetInfoPointInstrumentation()
        {
            if (this.infoPointsUpdated < InstrumentationConfiguration.Snapshot.Current.Timestamp)
            {
                this.infoPointsUpdated = InstrumentationConfiguration.Snapshot.Current.Timestamp;
                this.infoPointInstrumentation = CreateInstrumentation(false);
                foreach (var R in InstrumentationConfiguration.Snapshot.Current.InfoPointContainers.Values)
                {
                    foreach (InfoPointGathererConfig P in R.GetInfoPoints())
                    {
                        var M = P.getMethodDefinition();
                        // The method definition's long id is converted to UInt16 by
                        // ContextIdHelper and stored in the transformation, so each info point's
                        // match carries its own id.
                        MethodTransformation MT = new MethodTransformation(ErrorConfiguration.j(8, 847561170, typeof(AlviRel.Shared.Communication.ts), '\u000F'), ContextIdHelper.GetLongIdAsUInt16(P.getMethodDefinition().getId()));
                        // The as cast yields null for a definition that is not a
                        // POJOMethodDefinition; that null is what CreateClassMatch receives.
                        this.infoPointInstrumentation.class_matches.Add(AInstrumentor.CreateClassMatch(M as POJOMethodDefinition, MT));
                    }
                }
            }
            return this.infoPointInstrumentation;
        }
    }
}
