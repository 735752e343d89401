using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.transactiondefinition.config
{
    public class OOTBCustomExitPoints
    {

        /// <summary>
        /// Return the next new custom exit definition Id. The Id is unique within a process instance.
        /// </summary>
        /// <returns> an unique custom exit definition Id.</returns>
        public static int getNewCustomExitDefId()
        {
            // Ids are unique only within this process, since the counter is static and not
            // persisted.
            return customExitDefIdFactory.getAndAdd();
        }

        /// <summary>
        /// Starts at -1 so that, if getAndAdd returns the value before incrementing, the first id
        /// handed out is -1.
        /// </summary>
        private static ICounter customExitDefIdFactory = new ATCounterWrapper(-1);
    }
}
