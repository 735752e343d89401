/*
 * Carries the details of a cross-application call to the receiving application: the calling app
 * and account, backend, exit type, business transaction ID, components, call type and correlation
 * type. Most fields are fixed in the constructor. The downstream BT id, the snapshot flag, the
 * parent transaction and exit GUIDs and the wrapped interceptor state object are set later through
 * setters. ToString lists only the fields that are set.
 */
using System;
using System.Text;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /**
     * Object to carry the breadcrumb for a cross-application transaction as it is handed off to the downstream service/application.
     */
    public class CrossAppBreadCrumb : IInterceptorStateObjectWrapper
    {
        public enum CallType
        {
            SYNC,
            ASYNC
        }

        public enum CrossAppCorrelationType
        {
            INTER_ACCOUNT,
            FEDERATED,
        }

        /// <summary>
        /// Nullable, so null means the caller gave no correlation type; no getter or ToString path
        /// fills in a default.
        /// </summary>
        private readonly CrossAppCorrelationType? crossAppCorrelationType;
        private readonly String fromAppId;
        private readonly String fromAccountGuid;
        private readonly String backendId;
        private readonly TransactionExitPointType? exitType;
        private readonly String exitSubType;
        /// <summary>
        /// Assigned once in the constructor from ClockUtils.getCurrentTime; there is no setter, so
        /// it records when the breadcrumb object was built.
        /// </summary>
        private readonly long startTime;
        private readonly String fromComponent;
        private readonly String btid;
        private readonly String toComponent;
        /// <summary>
        /// Unlike the readonly fields above, this and the fields below start as null or false and
        /// change only through their setters.
        /// </summary>
        private String downstreamBTid;
        /// <summary>
        /// Held for the IInterceptorStateObjectWrapper contract, so interceptor state can travel
        /// with the breadcrumb.
        /// </summary>
        private object wrappedStateObject;
        private readonly CallType? callType;
        /// <summary>
        /// Stays false until setSnapshotEnabledForCrossAppBT is called.
        /// </summary>
        private bool snapshotEnabledForCrossAppBT;
        private String parentTranGUID;
        private String parentExitGUID;



        /**
         * Class to carry common CrossApp Fields between the calling and receiving apps
         *
         * @param crossAppCorrelationType
         * @param fromAccountGuid
         * @param fromAppId
         * @param backendId
         * @param exitType
         * @param exitSubType
         * @param fromComponent
         * @param btid
         * @param toComponent
         * @param callType
         */
        public CrossAppBreadCrumb(CrossAppCorrelationType? crossAppCorrelationType, String fromAccountGuid, String fromAppId, String backendId,
                                  TransactionExitPointType? exitType, String exitSubType,
                                  String fromComponent, String btid, String toComponent, CallType? callType
        )
        {
            this.startTime = ClockUtils.getCurrentTime(); // should be set by the entry point, but just in case default here
            this.fromAppId = fromAppId;
            // fromAccountGuid comes before fromAppId in the parameter list, and both are strings,
            // so swapped arguments still compile and are stored without complaint.
            this.fromAccountGuid = fromAccountGuid;
            this.backendId = backendId;
            this.exitType = exitType;
            this.exitSubType = exitSubType;
            this.fromComponent = fromComponent;
            this.btid = btid;
            this.toComponent = toComponent;
            this.callType = callType;
            this.crossAppCorrelationType = crossAppCorrelationType;
        }

        public virtual String getBackendId()
        {
            return backendId;
        }

        public virtual TransactionExitPointType? getExitType()
        {
            return exitType;
        }

        public virtual String getExitSubType()
        {
            return exitSubType;
        }

        public virtual String getFromAppId()
        {
            return fromAppId;
        }

        public virtual long getStartTime()
        {
            return startTime;
        }

        /**
         * {@inheritDoc}
         */
        public virtual object getWrappedStateObject()
        {
            return wrappedStateObject;
        }

        /**
         * {@inheritDoc}
         */
        public virtual void setWrappedStateObject(object wrappedStateObject)
        {
            this.wrappedStateObject = wrappedStateObject;
        }

        public virtual String getBtid()
        {
            return btid;
        }

        public virtual String getFromComponent()
        {
            return fromComponent;
        }

        public virtual String getToComponent()
        {
            return toComponent;
        }

        public virtual CallType? getCallType()
        {
            return callType;
        }

        public virtual String getDownstreamBTid()
        {
            return downstreamBTid;
        }

        public virtual void setDownstreamBTid(String downstreamBTid)
        {
            this.downstreamBTid = downstreamBTid;
        }

        public virtual void setSnapshotEnabledForCrossAppBT(bool snapshotEnabledForCrossAppBT)
        {
            this.snapshotEnabledForCrossAppBT = snapshotEnabledForCrossAppBT;
        }

        public virtual bool isSnapshotEnabledForCrossAppBT()
        {
            return snapshotEnabledForCrossAppBT;
        }

        public virtual String getParentTranGUID()
        {
            // Null until setParentTranGUID is called, and not part of ToString output.
            return parentTranGUID;
        }

        public virtual void setParentTranGUID(String parentTranGUID)
        {
            this.parentTranGUID = parentTranGUID;
        }

        public virtual String getParentExitGUID()
        {
            // Null until setParentExitGUID is called, and not part of ToString output.
            return parentExitGUID;
        }

        public virtual CrossAppCorrelationType? getCrossAppCorrelationType()
        {
            return crossAppCorrelationType;
        }

        public virtual String getFromAccountGuid()
        {
            return fromAccountGuid;
        }

        public virtual void setParentExitGUID(String parentExitGUID)
        {
            this.parentExitGUID = parentExitGUID;
        }

        /**
         * {@inheritDoc}
         */
        public override String ToString()
        {
            // Each field that is set is appended as ".  name=value", then a final "." is added.
            // For example, with fromAppId "7", startTime 1000, btid "9" and the rest unset, the
            // output is "CrossAppBreadCrumb: .  fromAppId=7.  startTime=1000.  btid=9."
            StringBuilder @out = new StringBuilder("CrossAppBreadCrumb: ");
            if (fromAppId != null)
            {
                @out.Append(".  fromAppId=").Append(fromAppId);
            }
            if (backendId != null)
            {
                @out.Append(".  backendId=").Append(backendId);
            }
            if (exitType != null)
            {
                // On a nullable enum that has a value, ToString gives the enum member's name.
                @out.Append(".  exitType=").Append(exitType.ToString());
            }
            if (exitSubType != null)
            {
                @out.Append(".  exitSubType=").Append(exitSubType.ToString());
            }
            // Left out only when the clock returned 0 at construction, since the constructor
            // always assigns startTime.
            if (startTime != 0)
            {
                @out.Append(".  startTime=").Append(Convert.ToString(startTime));
            }
            if (fromComponent != null)
            {
                @out.Append(".  fromComponent=").Append(fromComponent);
            }
            if (btid != null)
            {
                @out.Append(".  btid=").Append(btid);
            }
            if (toComponent != null)
            {
                @out.Append(".  toComponent=").Append(toComponent);
            }
            if (downstreamBTid != null)
            {
                @out.Append(".  downstreamBTid=").Append(downstreamBTid);
            }
            if ((wrappedStateObject != null))
            {
                @out.Append(".  wrappedStateObject=").Append(wrappedStateObject.ToString());
            }
            // fromAccountGuid, crossAppCorrelationType, the snapshot flag and the parent GUIDs are
            // never printed, so they must be read through their getters.
            if ((callType != null))
            {
                @out.Append(".  callType=").Append(callType.ToString());
            }
            @out.Append(".");
            return @out.ToString();
        }
    }
}
