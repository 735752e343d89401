/*
 * Aggregates monitored exit calls per distinct target and call kind, then writes them as the
 * "exitCalls" JSON array. accumulate fills one reusable key object from the incoming call and uses
 * it to look up an existing entry. It then either bumps that entry's counters and total time or
 * stores a fresh copy. spy emits the entries through spyElement, collectStats feeds per-type time
 * totals to ExitCallStats, and clear empties the map between uses.
 */
using AlviRel.Log;
using AlviRel.Utils.Collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;

using System.Text;
using System;

namespace com.alvirel.ee.service.analytics.collector
{
    public class ExitCallSpy : AbstractSpy {

        /// <summary>
        /// Component ids starting with this marker are treated as unresolved, so the call falls
        /// back to its backend id.
        /// </summary>
        const string UNRESOLVED_PREFIX = "{[UNRESOLVED]";
        readonly ILogger logger;
        /// <summary>
        /// Each entry maps to itself, so the key is also the counter holder. Since equality ignores
        /// the counters, a probe carrying zeros still finds it.
        /// </summary>
        readonly ADMap<ExitCallMetrics, ExitCallMetrics> accumulatedData;
        /// <summary>
        /// Mutated on every accumulate call and used only as a lookup probe. It must never be put
        /// into the map, because later calls would overwrite its fields and change its hash while
        /// stored.
        /// </summary>
        readonly ExitCallMetrics reusableExitCallMetrics;

        public ExitCallSpy(ILogger logger) {
            this.logger = logger;
            this.reusableExitCallMetrics = new ExitCallMetrics();
            this.accumulatedData = new LinkedHashMap<ExitCallMetrics, ExitCallMetrics>(20);
        }

        /// <summary>
        /// Null calls are ignored. Otherwise the probe is rebuilt first, since both the validity
        /// check and the lookup read it.
        /// </summary>
        internal virtual void accumulate(IExitCall exitCall) {
            if (exitCall == null) {
                return;
            }

            this.initReusableExitCallMetrics(exitCall);
            // A null entity id means neither a usable component id nor a backend id was found.
            // Such calls are dropped, which also keeps Equals and GetHashCode from reaching a null
            // toEntityId.
            if (this.reusableExitCallMetrics.getToEntityId() == null) {
                if (logger.IsDebugEnabled) {
                    logger.Debug("The provided exit call did not have a valid entity Id assigned to it, therefore its metrics will not be accumulated as the exit call is considered invalid.");
                    logger.Debug($"CurrentExitCall = [{exitCall}]");
                }
                return;
            }

            this.accumulateExitCallMetrics(exitCall);
        }

        /// <summary>
        /// Writes nothing when no call was accumulated, so the "exitCalls" key only appears for
        /// transactions that made exit calls.
        /// </summary>
        internal virtual void spy(StringBuilder sb) {
            if (this.accumulatedData.Count == 0) {
                return;
            }

            appendArrayElement(sb);
            sb.Append("\"exitCalls\":[");
            SpyHelper.iterateAccumulatedData(this, sb, this.accumulatedData);
            sb.Append("]");
        }

        /// <summary>
        /// Writes one JSON object; the comma goes before every element except the one at index 0.
        /// </summary>
        internal virtual void spyElement(StringBuilder sb, int index, ExitCallMetrics exitCallMetrics) {
            if (index > 0) {
                sb.Append(',');
            }
            // Every stored entry starts at one call, so the divisor is never zero. For example,
            // three calls totalling 250 ms give an average of about 83.33.
            double avgResponseTimeMillis = exitCallMetrics.getRespTimeTotalMillis() / (double) exitCallMetrics.getNumberOfCalls();

            sb.Append('{');
            sb.Append("\"exitCallType\":");
            appendNullable(sb, exitCallMetrics.getExitCallType());
            sb.Append(",\"customExitCallDefinitionId\":");
            appendNullable(sb, exitCallMetrics.getCustomExitCallDefinitionId());
            sb.Append(",\"isCustomExitCall\":");
            appendNullable(sb, exitCallMetrics.isCustomExitCall());
            sb.Append(",\"isSynchronous\":");
            appendNullable(sb, exitCallMetrics.isSynchronous());
            sb.Append(",\"avgResponseTimeMillis\":");
            appendNullable(sb, avgResponseTimeMillis);
            sb.Append(",\"numberOfCalls\":");
            appendNullable(sb, exitCallMetrics.getNumberOfCalls());
            sb.Append(",\"numberOfErrors\":");
            appendNullable(sb, exitCallMetrics.getNumberOfErrors());
            sb.Append(",\"toEntity\":{");
            sb.Append("\"entityId\":");
            appendNullable(sb, exitCallMetrics.getToEntityId());
            sb.Append(",\"entityType\":");
            appendNullable(sb, exitCallMetrics.getToEntityType());
            // The first brace closes toEntity and the second closes the element object.
            sb.Append("}}");
        }

        internal virtual void clear() {
            this.accumulatedData.clear();
        }

        /// <summary>
        /// Relies on the probe already holding this call's identifying fields. They are copied into
        /// a new object so the stored key stays fixed after the probe changes.
        /// </summary>
        void accumulateExitCallMetrics(IExitCall exitCall) {
            var metrics = this.accumulatedData.get(this.reusableExitCallMetrics);
            if (metrics == null) {
                metrics = new ExitCallMetrics();
                metrics.setExitCallType(this.reusableExitCallMetrics.getExitCallType());
                metrics.setCustomExitCallDefinitionId(this.reusableExitCallMetrics.getCustomExitCallDefinitionId());
                metrics.setCustomExitCall(this.reusableExitCallMetrics.isCustomExitCall());
                metrics.setSynchronous(this.reusableExitCallMetrics.isSynchronous());
                metrics.setToEntityId(this.reusableExitCallMetrics.getToEntityId());
                metrics.setToEntityType(this.reusableExitCallMetrics.getToEntityType());
                metrics.setNumberOfCalls(1);
                // The first call counts as an error when it carries an error object.
                metrics.setNumberOfErrors(exitCall.getErrorObject() != null ? 1 : 0);
                // Elapsed time is stored in milliseconds, converted first when the call reports
                // nanoseconds, so every total uses one unit.
                metrics.setRespTimeTotalMillis(exitCall.isTimeElapsedInNanos() ? ClockUtilsHelper.convertNanoSecstoMilliSecs(exitCall.getElapsedTime()) : exitCall.getElapsedTime());
                this.accumulatedData.put(metrics, metrics);
            }
            else {
                // For an existing entry: one more call, one more error only when an error object
                // is present, and the elapsed time added in milliseconds.
                metrics.setNumberOfCalls(metrics.getNumberOfCalls() + 1);
                if (exitCall.getErrorObject() != null) {
                    metrics.setNumberOfErrors(metrics.getNumberOfErrors() + 1);
                }
                if (exitCall.isTimeElapsedInNanos()) {
                    metrics.setRespTimeTotalMillis(metrics.getRespTimeTotalMillis() + ClockUtilsHelper.convertNanoSecstoMilliSecs(exitCall.getElapsedTime()));
                }
                else {
                    metrics.setRespTimeTotalMillis(metrics.getRespTimeTotalMillis() + exitCall.getElapsedTime());
                }
            }
        }

        /// <summary>
        /// Resets the stats object and adds each entry's total response time under its exit call
        /// type; ExitCallStats keeps only the types it recognizes.
        /// </summary>
        internal virtual void collectStats(ExitCallStats exitCallStats) {
            exitCallStats.reset();

            foreach (var exitCallMetrics in this.accumulatedData.Keys) {
                exitCallStats.accumulate(exitCallMetrics.getExitCallType(), exitCallMetrics.getRespTimeTotalMillis());
            }
        }

        /// <summary>
        /// Type info and entity info together form the full identity used by Equals and
        /// GetHashCode.
        /// </summary>
        void initReusableExitCallMetrics(IExitCall exitCall) {
            this.setReusableExitCallTypeInfo(exitCall);
            this.setReusableExitCallEntityInfo(exitCall);
        }

        void setReusableExitCallTypeInfo(IExitCall exitCall) {
            var customExitCallDefinitionId = exitCall.getExitPointIDInString();
            // The call counts as custom exactly when it carries an exit point id, which is kept as
            // the custom definition id.
            this.reusableExitCallMetrics.setCustomExitCall(customExitCallDefinitionId != null);
            this.reusableExitCallMetrics.setCustomExitCallDefinitionId(customExitCallDefinitionId);
            this.reusableExitCallMetrics.setExitCallType(exitCall.getAnalyticsExitCallType());
            this.reusableExitCallMetrics.setSynchronous(exitCall.isSynchronous());
        }

        void setReusableExitCallEntityInfo(IExitCall exitCall) {
            // A component id that is null, empty or unresolved is not used. The backend call id is
            // tried next; when it is also missing or empty, the id and type are cleared so
            // accumulate rejects the call.
            if (exitCall.getComponentID() == null || exitCall.getComponentID().Length == 0 || exitCall.getComponentID().StartsWith(UNRESOLVED_PREFIX)) {
                if (exitCall.getBackendCallID() != null && exitCall.getBackendCallID().Length != 0) {
                    this.reusableExitCallMetrics.setToEntityId(exitCall.getBackendCallID());
                    this.reusableExitCallMetrics.setToEntityType(EntityType.BACKEND);
                }
                else {
                    this.reusableExitCallMetrics.setToEntityId(null);
                    this.reusableExitCallMetrics.setToEntityType(null);
                }
            }
            else {
                this.reusableExitCallMetrics.setToEntityId(exitCall.getComponentID());
                // A resolved component becomes APPLICATION_COMPONENT when it names a foreign
                // application and APPLICATION_COMPONENT_NODE otherwise.
                this.reusableExitCallMetrics.setToEntityType(exitCall.isComponentIsAForeignAppId() ? EntityType.APPLICATION_COMPONENT : EntityType.APPLICATION_COMPONENT_NODE);
            }
        }

        /// <summary>
        /// Holds the fields that identify one aggregation bucket; two calls with equal values for
        /// all six land in the same entry.
        /// </summary>
        internal class ExitCallIdentifier {
            string exitCallType;
            string customExitCallDefinitionId;
            bool customExitCall;
            bool synchronous;
            string toEntityId;
            EntityType? toEntityType;

            public virtual string getExitCallType() {
                return this.exitCallType;
            }

            public virtual void setExitCallType(string exitCallType) {
                this.exitCallType = exitCallType;
            }

            public virtual string getCustomExitCallDefinitionId() {
                return this.customExitCallDefinitionId;
            }

            public virtual void setCustomExitCallDefinitionId(string customExitCallDefinitionId) {
                this.customExitCallDefinitionId = customExitCallDefinitionId;
            }

            public virtual bool isCustomExitCall() {
                return this.customExitCall;
            }

            public virtual void setCustomExitCall(bool customExitCall) {
                this.customExitCall = customExitCall;
            }

            public virtual bool isSynchronous() {
                return this.synchronous;
            }

            public virtual void setSynchronous(bool synchronous) {
                this.synchronous = synchronous;
            }

            public virtual string getToEntityId() {
                return this.toEntityId;
            }

            public virtual void setToEntityId(string toEntityId) {
                this.toEntityId = toEntityId;
            }

            public virtual EntityType? getToEntityType() {
                return this.toEntityType;
            }

            public virtual void setToEntityType(EntityType? toEntityType) {
                this.toEntityType = toEntityType;
            }

            /// <summary>
            /// Sealed, so ExitCallMetrics inherits this comparison and its counters take no part in
            /// it.
            /// </summary>
            public sealed override bool Equals(object o) {
                if (this == o) {
                    return true;
                }
                // Objects compare equal only when their runtime types match exactly.
                if (o == null || this.GetType() != o.GetType()) {
                    return false;
                }
                var that = (ExitCallIdentifier) o;
                if (this.customExitCall != that.customExitCall) {
                    return false;
                }
                if (this.synchronous != that.synchronous) {
                    return false;
                }
                if (this.customExitCallDefinitionId != null ? !this.customExitCallDefinitionId.Equals(that.customExitCallDefinitionId) : that.customExitCallDefinitionId != null) {
                    return false;
                }
                if (this.exitCallType != null ? !this.exitCallType.Equals(that.exitCallType) : that.exitCallType != null) {
                    return false;
                }
                if (!this.toEntityId.Equals(that.toEntityId)) {
                    return false;
                }
                if (this.toEntityType != that.toEntityType) {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Combines the same six fields as Equals with the usual multiply-by-31 scheme. Null
            /// strings contribute 0, and an absent entity type also hashes to 0.
            /// </summary>
            public sealed override int GetHashCode() {
                var result = this.exitCallType != null ? this.exitCallType.GetHashCode() : 0;
                result = 31 * result + (this.customExitCallDefinitionId != null ? this.customExitCallDefinitionId.GetHashCode() : 0);
                result = 31 * result + (this.customExitCall ? 1 : 0);
                result = 31 * result + (this.synchronous ? 1 : 0);
                result = 31 * result + (this.toEntityId.GetHashCode());
                result = 31 * result + (this.toEntityType.GetHashCode());
                return result;
            }
        }

        /// <summary>
        /// Adds the running counters to an identifier. Only the first accumulated call for a bucket
        /// creates one; later calls update it in place.
        /// </summary>
        internal sealed class ExitCallMetrics : ExitCallIdentifier {

            long respTimeTotalMillis;
            int numberOfCalls;
            int numberOfErrors;

            public long getRespTimeTotalMillis() {
                return this.respTimeTotalMillis;
            }

            public void setRespTimeTotalMillis(long respTimeTotalMillis) {
                this.respTimeTotalMillis = respTimeTotalMillis;
            }

            public int getNumberOfCalls() {
                return this.numberOfCalls;
            }

            public void setNumberOfCalls(int numberOfCalls) {
                this.numberOfCalls = numberOfCalls;
            }

            public int getNumberOfErrors() {
                return this.numberOfErrors;
            }

            public void setNumberOfErrors(int numberOfErrors) {
                this.numberOfErrors = numberOfErrors;
            }
        }
    }
}
