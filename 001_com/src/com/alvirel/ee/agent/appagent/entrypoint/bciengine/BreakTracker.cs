/*
 * Keeps one static on/off breaker flag per transformation id, shared by every BreakTracker
 * instance. throwBreaker and resetBreaker set or clear the flag for ids 1 to 5000 and ignore other
 * ids. isDisabled reads the flag directly by index, and a hot disable of the transaction monitor
 * clears all flags.
 */
namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
    public class BreakTracker
    {
        public const int TRANSFORMATION_LIMIT = 5000;

        // we have 5000 transformations so this array should be 5001 big - such that it lines up and there is a spot for each transformation
        private static readonly bool[] BREAKER_ARRAY = new bool[TRANSFORMATION_LIMIT + 1];

        /// <summary>
        /// Returns the live array, not a copy, so writes through it change what isDisabled reports.
        /// </summary>
        public static bool[] getBreakerArray()
        {
            return BREAKER_ARRAY;
        }

        protected internal virtual bool isValidTransformationId(int transformationId)
        {
            // Id 0 and ids above TRANSFORMATION_LIMIT are rejected, so throwBreaker never sets
            // slot 0. For example, 5000 passes and 5001 is ignored.
            return transformationId > 0 && transformationId <= TRANSFORMATION_LIMIT;
        }

        public virtual void throwBreaker(int transformationId)
        {
            if (!isValidTransformationId(transformationId))
            {
                return;
            }
            BREAKER_ARRAY[transformationId] = true;
        }

        public virtual void resetBreaker(int transformationId)
        {
            if (!isValidTransformationId(transformationId))
            {
                return;
            }
            BREAKER_ARRAY[transformationId] = false;
        }

        public static bool isDisabled(int transformationId)
        {
            return BREAKER_ARRAY[transformationId];
        }

        public virtual void reset()
        {
            for (int i = 0; i < BREAKER_ARRAY.Length; i++)
            {
                BREAKER_ARRAY[i] = false;
            }
        }

        public virtual void onTransactionMonitorHotDisable()
        {
            reset();
        }

        public virtual void onTransactionMonitorHotEnable()
        {
        }
    }
}
