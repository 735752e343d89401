/*
 * Lets application code mark the start and end of a call to an external service inside the current
 * transaction. Either beginExternalCall overload validates its input and funnels into
 * beginExternalCallInternal. That method refuses to start when controller communication is
 * inactive, no transaction is current, or this thread already has an open call. Otherwise it
 * stores a new marker for the thread, asks the exit interceptor held by
 * ApiCustomExitInterceptorsHolder to begin, and returns the header left on the marker.
 * endExternalCall must follow on the same thread; it hands the stored marker back to the
 * interceptor and clears it.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.custom.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using System;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
    public class CustomExternalCallDelegate : ATransactionDelegate
    {
        public const string CUSTOM_EXIT_CLASS = "ExternalCall";
        public const string CUSTOM_EXIT_METHOD = "invoke";
        /// <summary>
        /// Display name used when the caller passes an empty one to the string overload.
        /// </summary>
        public const string CUSTOM_EXIT_NAME = "ExternalCall.invoke";
        /// <summary>
        /// Key under which the string overload stores the caller's identifying name.
        /// </summary>
        private const string EXTERNAL_CALL_IDENTIFIER = "custom-external-call-id";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.CustomExternalCallDelegate");

        private readonly dagger.Lazy<ApiCustomExitInterceptorsHolder> apiCustomExitInterceptorsHolder;

        /// <summary>
        /// Holds at most one open marker per thread, so a second begin without an end returns null.
        /// </summary>
        private ClearableThreadLocal<CustomExternalCallMarker> currentExternalCallMarker = new ClearableThreadLocal<CustomExternalCallMarker>();

        public CustomExternalCallDelegate(dagger.Lazy<ApiCustomExitInterceptorsHolder> apiCustomExitInterceptorsHolder)
        {
            this.apiCustomExitInterceptorsHolder = apiCustomExitInterceptorsHolder;
        }

        public void start()
        {
        }
        public string beginExternalCall(string invokedServiceIdentifyingName, string invokedServiceDisplayName, bool synchronous)
        {
            // Empty identifying names throw; an empty display name is allowed and replaced below.
            if (StringOperations.isEmpty(invokedServiceIdentifyingName))
            {
                throw new ArgumentException("Input invokedServiceIdentifyingName [" + invokedServiceIdentifyingName + "] can't be empty");
            }
            if (StringOperations.isEmpty(invokedServiceDisplayName))
            {
                invokedServiceDisplayName = CUSTOM_EXIT_NAME;
            }
            // Example: beginExternalCall("orders", "", true) builds the map
            // {custom-external-call-id: orders}, uses ExternalCall.invoke as the display name, and
            // the marker gets exit type CUSTOM.
            ADMap<string, string> identifyingProps = new ADHashMap<string, string>(1);
            identifyingProps.put(EXTERNAL_CALL_IDENTIFIER, invokedServiceIdentifyingName);
            return beginExternalCallInternal(identifyingProps, invokedServiceDisplayName, synchronous);
        }

        public string beginExternalCall(ADMap<string, string> identifyingProps, string invokedServiceDisplayName, bool synchronous)
        {
            // Unlike the string overload, this one passes the display name through unchanged, even
            // when it is empty.
            if (identifyingProps == null || identifyingProps.Count == 0)
            {
                throw new ArgumentException("Input identifyingProps [" + identifyingProps + "] can't be empty");
            }
            return beginExternalCallInternal(identifyingProps, invokedServiceDisplayName, synchronous);
        }

        /// <summary>
        /// Null is returned for every refusal and for interceptor failures, so callers cannot tell
        /// these cases apart from the return value.
        /// </summary>
        private string beginExternalCallInternal(ADMap<string, string> identifyingProps, string invokedServiceDisplayName, bool synchronous)
        {
            if (isNotInitialized())
            {
                return null;
            }

            ICurrentTransactionContext currentTxCtx = getCurrentContext();
            if (currentTxCtx == null)
            {
                return null;
            }

            CustomExternalCallMarker existingMarker = currentExternalCallMarker.get();
            if (existingMarker != null)
            {
                Log.Debug($"Current external call not null :{existingMarker}. Please invoke end before calling begin.");
                return null;
            }

            CustomExternalCallMarker externalCallMarker = new CustomExternalCallMarker(identifyingProps, invokedServiceDisplayName, synchronous);
            // The marker is stored before the interceptor runs, so getCurrentExternalCallMarker
            // already returns it during the interceptor's beginExternalCall.
            currentExternalCallMarker.set(externalCallMarker);
            try
            {
                object exitCallState = apiCustomExitInterceptorsHolder.get().getExternalCallInterceptor().beginExternalCall(externalCallMarker);
                externalCallMarker.setTransactionState(exitCallState);
                // Read back only after the interceptor returns; it stays null unless
                // setTransactionHeader was called on the marker by then.
                string txHeader = externalCallMarker.getTransactionHeader();
                Log.Debug($"In beginExternalCall returning txHeader [{txHeader}]");
                return txHeader;
            }
            catch (Exception e)
            {
                Log.Error(e, $"Error in beginExternalCallInternal for CTC [{currentTxCtx}], exit Call [{externalCallMarker}]");
                return null;
            }
        }

        public void endExternalCall(bool error, string errorDetail)
        {
            if (isNotInitialized())
            {
                return;
            }
            // This check and the one before it return before the marker is touched, so in those
            // cases the stored marker stays in place for this thread.
            ICurrentTransactionContext currTxCtx = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
            if (currTxCtx == null)
            {
                return;
            }
            CustomExternalCallMarker existingMarker = currentExternalCallMarker.get();
            if (existingMarker == null)
            {
                Log.Info("No external call found. Please invoke begin before calling end.");
                return;
            }
            try
            {
                apiCustomExitInterceptorsHolder.get().getExternalCallInterceptor().endExternalCall(existingMarker, error, errorDetail);
            }
            catch (Exception e)
            {
                Log.Error(e, $"Error in beginExternalCallInternal for CTC [{currTxCtx}], exit Call [{existingMarker}]");
            }
            finally
            {
                // Clearing in finally frees the thread for its next begin, whether the interceptor
                // succeeded or threw.
                currentExternalCallMarker.remove();
            }
        }

        public CustomExternalCallMarker getCurrentExternalCallMarker()
        {
            return currentExternalCallMarker.get();
        }

        private ICurrentTransactionContext getCurrentContext()
        {
            ICurrentTransactionContext currentTransactionContext = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
            if (currentTransactionContext == null)
            {
                Log.Debug("Current Thread context is null");
            }
            return currentTransactionContext;
        }
    }
}
