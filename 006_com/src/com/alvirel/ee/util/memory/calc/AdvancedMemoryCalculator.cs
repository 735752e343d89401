using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.memory.calc {
    using com.alvirel.ee.util.logging;

    /// <summary>
    /// A calculator whose measurement always yields 0. Its setters and accessors keep nothing.
    /// </summary>
    public class AdvancedMemoryCalculator : AMemoryCalculator {

        public AdvancedMemoryCalculator(AlviRel.Utils.Wrappers.Instrumentation instrumentation, Logger logger) : base(
                instrumentation, logger) {
        }

        /// <summary>
        /// NOT IMPLEMENTED!
        /// </summary>
        protected internal override long calculateSize() {
            return 0;
        }

        /// <summary>
        /// Classes to exclude from the memory calculation
        /// 
        /// NOT IMPLEMENTED!!
        /// </summary>
        /// <param name="customExcludes"> </param>
        public void setCustomExcludes(NKeyList<string> customExcludes) {
        }

        /// <summary>
        /// Classes to include from the memory calculation
        /// 
        /// NOT IMPLEMENTED!!! 
        /// </summary>
        /// <param name="customIncludes"> </param>
        public void setCustomIncludes(NKeyList<string> customIncludes) {
        }

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string getLastContentDumpFileName() {
            return "";
        }

    }
}
