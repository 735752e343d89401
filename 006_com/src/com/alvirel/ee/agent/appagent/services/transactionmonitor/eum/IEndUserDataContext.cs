using System;
using System.Text;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
    /// <summary>
    /// Per-request state for end-user monitoring, driven by filter, BT and injection notifications.
    /// </summary>
    public interface IEndUserDataContext
    {
        bool isInClientRequest();

        System.String getClientRequestGUID();

        bool isAutomaticInjectionEnabled();

        /// <summary>
        /// The init type is nullable, so a filter can start without a known type.
        /// </summary>
        void notifyFilterStart(System.Nullable<EUMConstants.ContextInitType> type);

        void notifyFilterEnd();

        void notifyGotRequestResponse(System.Object request, System.Object response);

        /// <summary>
        /// Notify event for BT(s) create and BT start 
        /// </summary>
        void notifyBTStart(System.Nullable<TransactionEntryPointType> transactionEntryPointType);

        /// <summary>
        /// Notify event only for BT(s) end and not server snapshot 
        /// </summary>
        void notifyBTEnd(System.Int32 timeTaken);

        /// <summary>
        /// Injection is reported in two steps, before and after. hasInjectedFooter answers only for
        /// the second.
        /// </summary>
        void notifyAboutToInjectFooter();

        void notifyInjectedFooter();

        bool hasInjectedFooter();

        /// <summary>
        /// Reports that a hook for automatic header injection was found; notifyInjectedHeader
        /// reports that the header was written.
        /// </summary>
        void notifyFoundHookForAutomaticHeaderInjection();

        void notifyInjectedHeader();
        bool hasInjectedHeader();

        /// <summary>
        /// Records the policy that took the snapshot and whether it ran on the BT's own thread.
        /// </summary>
        void notifySnapshotTaken(System.String policyName, bool inBTThread);

        /// <summary>
        /// Generate header appString ( without javascript start and end tags )
        /// </summary>
        System.String generateHeader();

        /// <summary>
        /// Appends the footer to the given builder and returns a StringBuilder.
        /// </summary>
        System.Text.StringBuilder generateFooter(System.Text.StringBuilder buffer);

        void notifyUncaughtExceptionFromBTEntryPoint();

        void safeToWritePendingMetadataToResponseStream();
    }
}
