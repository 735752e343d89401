using System;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.memory {
    using com.alvirel.ee.util.logging;

    /// <summary>
    /// A base class for implementing a calculator that measures
    /// the memory retained size of a given object.
    /// </summary>
    public abstract class AMemoryCalculator : IMemoryCalculator {

        /// <summary>
        /// These are the starting limits; the setters below replace them before a measurement runs.
        /// </summary>
        public const int DEFAULT_MAX_STACK_DEPTH = 500000;
        public const int DEFAULT_MAX_OBJECTS = 500000;
        public const int DEFAULT_MAX_OBJECTS_TO_LOG = 5000;

        protected internal Logger logger;
        protected internal AlviRel.Utils.Wrappers.Instrumentation instrumentation;

        //debugging
        protected internal bool debug = false;
        protected internal bool enableSummaryLogging = false;
        protected internal bool enableContentLogging = false;

        //loggers
        protected internal IObjectSummaryLogger summaryLogger;
        protected internal IObjectContentLogger contentLogger;

        //consts
        protected internal int stackDepthLimit = DEFAULT_MAX_STACK_DEPTH;
        protected internal int objectLimit = DEFAULT_MAX_OBJECTS;
        protected internal int objectsToLog = DEFAULT_MAX_OBJECTS_TO_LOG;

        //object under observation
        protected internal object root;
        protected internal string name;
        protected internal long id;


        /// <summary>
        /// Both arguments are stored as given. deepSize reads logger on every call, so a null
        /// logger fails there.
        /// </summary>
        public AMemoryCalculator(AlviRel.Utils.Wrappers.Instrumentation instrumentation, Logger logger) {
            this.instrumentation = instrumentation;
            this.logger = logger;
        }

        /// <summary>
        /// Measures the deep size of the given object.
        /// 
        /// The actual work is carried dowm in the calculateSize method.
        /// This method exists in order to provide the concrete class
        /// to setup shared variables before the actual work is begun, such as logger level and
        /// enabled logging types.
        /// </summary>
        /// <param name="root"> </param>
        /// <returns> </returns>
        public virtual long deepSize(object root) {
            // The second argument is built from the runtime type of root, and id is -1. A null
            // root passes a null name and yields 0.
            return deepSize(root, root == null ? null : com.alvirel.ee.util.reflect.ClassInfo.forClass(root.GetType()), -1);
        }

        /// <summary>
        /// Configure internal usage of a summary logger, this is a utility logger that log the contents of the accessed object members.
        /// By Enabling this, affects performance.
        /// </summary>
        /// <param name="enable"> </param>
        public virtual void enableContentSummaryLogging(bool enable) {
            enableSummaryLogging = enable;
        }

        /// <summary>
        /// Configure internal usage of a content dump logger, this is a utility logger that log the contents of the accessed object members.
        /// By Enabling this, affects performance.
        /// </summary>
        /// <param name="enable"> </param>
        public virtual void enableObjectDumpLogging(bool enable) {
            enableContentLogging = enable;
        }

        /// <summary>
        /// configure a summary object logger
        /// </summary>
        /// <param name="summaryLogger"> </param>
        public virtual void setSummaryLogger(IObjectSummaryLogger summaryLogger) {
            this.summaryLogger = summaryLogger;
        }


        /// <summary>
        /// configure a content logger
        /// </summary>
        /// <param name="contentLogger"> </param>
        public virtual void setContentLogger(IObjectContentLogger contentLogger) {
            this.contentLogger = contentLogger;
        }

        /// <summary>
        /// configure maximum stackDepthLimit for recursive calls
        /// </summary>
        /// <param name="stackDepthLimit"> </param>
        public virtual void setMaxStackDepth(int stackDepthLimit) {
            this.stackDepthLimit = stackDepthLimit;
        }

        /// <summary>
        /// configure maximum objects to add to the memory calculation
        /// </summary>
        /// <param name="objectsToLimit"> </param>
        public virtual void setMaxObjectsToVisit(int objectsToLimit) {
            this.objectLimit = objectsToLimit;
        }

        /// <summary>
        /// configure maximum number of objects to log on each log type (summary, dump)
        /// </summary>
        /// <param name="maxObjectsToLog"> </param>
        public virtual void setMaxObjectsToLOg(int maxObjectsToLog) {
            this.objectsToLog = maxObjectsToLog;
        }

        /// <summary>
        /// actual work of measuring the retained deep size of a given object
        /// </summary>
        /// <returns> </returns>
        protected internal abstract long calculateSize();


        /// <summary>
        /// Measures the deep size of the given object.
        /// 
        /// The actual work is carried dowm in the calculateSize method.
        /// This method exists in order to provide the concrete class
        /// to setup shared variables before the actual work is begun, such as logger level and
        /// enabled logging types.
        /// </summary>
        /// <param name="root"> </param>
        /// <param name="name"> </param>
        /// <param name="id"> </param>
        /// <returns> </returns>
        public virtual long deepSize(object root, string name, long id) {
            // -1 marks "not measured yet". Every path below returns either 0 or the result of
            // calculateSize.
            long memoryRetained = -1;

            // Setup common consts
            this.root = root;

            this.name = name;

            this.id = id;

            // The debug flag is refreshed on every measurement, so a changed logger level takes
            // effect on the next call.
            debug = logger.isDebugEnabled();

            // A null root measures as 0 and calculateSize is never called for it.
            if (root == null) {
                return 0;
            }

            // Measure

            try {
                // calculateSize reads the fields set above, so these assignments must stay before
                // this call.
                memoryRetained = calculateSize();
            } catch (System.Exception e) {
                logger.error("Failed to compute size of " + root.GetType() + ", skipping!", e);
                memoryRetained = 0;
            }
            return memoryRetained;
        }


    }
}
