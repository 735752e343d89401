/*
 * Pairs a threshold classification of a request with a message and the BTCurrentMinuteThresholds
 * behind it. The shared THRESHOLDS_UNAVAILABLE instance covers the case where no thresholds exist
 * yet. It reports the request as below threshold and carries a placeholder thresholds object whose
 * slow and very slow limits are zero and whose messages explain why.
 * convertToRequestUserExperience maps a classification onto the controller's user experience
 * categories.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using RequestUserExperience = com.alvirel.ee.controller.api.dto.transactionmonitor.RequestUserExperience;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

    public class ThresholdCompareResult
    {
        /**
         * Used when BT's current minute thresholds are not available. This typically occurs in the period of time immediately after agent startup.
         */
        private static readonly BTCurrentMinuteThresholds emptyThresholds = new BTCurrentMinuteThresholds();
        private const string emptyMessage = "Request marked normal since transaction thresholds unavailable.";
        private const string emptyDisplay = "Transaction thresholds unavailable just after application startup.";
        /// <summary>
        /// Static field initializers run before the static constructor body, so this instance is
        /// built before emptyThresholds is filled in. It holds the same object, though, so it sees
        /// the values that are set below.
        /// </summary>
        public static readonly ThresholdCompareResult THRESHOLDS_UNAVAILABLE = new ThresholdCompareResult(Result.BELOW_THRESHOLD, emptyMessage, emptyThresholds);

        static ThresholdCompareResult()
        {
            // Both slow levels get a zero limit and the same message and display text.
            emptyThresholds.setSlowThreshold(0);
            emptyThresholds.setSlowMessage(emptyMessage);
            emptyThresholds.setSlowThresholdForDisplay(emptyDisplay);
            emptyThresholds.setVerySlowThreshold(0);
            emptyThresholds.setVerySlowMessage(emptyMessage);
            emptyThresholds.setVerySlowThresholdForDisplay(emptyDisplay);
        }

        private Result? result;

        private string message;

        private BTCurrentMinuteThresholds btCurrentMinuteThresholds;

        /// <summary>
        /// STALL and ABANDONED are the only two values that share a user experience; both map to
        /// STALL.
        /// </summary>
        public enum Result
        {
            BELOW_THRESHOLD,
            SLOW,
            EXTREMELY_SLOW,
            STALL,
            ABANDONED
        }

        /// <summary>
        /// None of the three values is checked, and each may be null.
        /// </summary>
        public ThresholdCompareResult(Result? result, string message, BTCurrentMinuteThresholds btCurrentMinuteThresholds)
        {
            this.result = result;
            this.message = message;
            this.btCurrentMinuteThresholds = btCurrentMinuteThresholds;
        }

        public override string ToString()
        {
            return result + " (" + message + ")";
        }

        public virtual Result? getResult()
        {
            return result;
        }

        /// <summary>
        /// Because of the setters, every instance is mutable, including the shared
        /// THRESHOLDS_UNAVAILABLE. Changing its result or message changes it for everyone who holds
        /// that reference.
        /// </summary>
        public virtual void setResult(Result? result)
        {
            this.result = result;
        }

        public virtual string getMessage()
        {
            return message;
        }

        public virtual void setMessage(string message)
        {
            this.message = message;
        }

        public virtual BTCurrentMinuteThresholds getbtCurrentMinuteThresholds()
        {
            return btCurrentMinuteThresholds;
        }
        

        /// <summary>
        /// A null result gives null. For example, EXTREMELY_SLOW becomes VERY_SLOW and
        /// BELOW_THRESHOLD becomes NORMAL.
        /// </summary>
        public static RequestUserExperience? convertToRequestUserExperience(Result? scorecardResult)
        {
            RequestUserExperience? userEx = null;
            if (scorecardResult != null)
            {
                switch (scorecardResult)
                {
                    case Result.STALL:
                    case Result.ABANDONED:
                        userEx = RequestUserExperience.STALL;
                        break;
                    case Result.EXTREMELY_SLOW:
                        userEx = RequestUserExperience.VERY_SLOW;
                        break;
                    case Result.SLOW:
                        userEx = RequestUserExperience.SLOW;
                        break;
                    case Result.BELOW_THRESHOLD:
                        userEx = RequestUserExperience.NORMAL;
                        break;
                }
            }
            return userEx;
        }


    }
}
