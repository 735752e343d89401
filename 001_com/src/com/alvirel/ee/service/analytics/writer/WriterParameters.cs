/*
 * Holds the tuning values for the analytics writer: buffer pool and thread-local buffer sizes,
 * unflushed queue limits, counts of sink writer, auto data publish and auto data transform tasks,
 * the maximum message size and the input poll interval. Builder.start() seeds each value from a
 * system property named by a PROP_ constant, with the matching DEFAULT_ constant as the fallback.
 * A caller may then override some of the values, and end() passes them all to the constructor,
 * which rejects task counts below one and negative message sizes. The built object cannot change
 * afterwards and exposes its values through internal fields and getters.
 */
using System;

namespace com.alvirel.ee.service.analytics.writer
{

        using SystemUtils = com.alvirel.ee.util.system.SystemUtils;

        /// <summary>
        /// Immutable once built: every field is readonly and set only in the constructor.
        /// </summary>
        public class WriterParameters
        {
            /// <summary>
            /// 1024 * 1024 bytes.
            /// </summary>
            internal const int MB_IN_BYTES = 1048576;

            /// <summary>
            /// Names of the system properties read by the Builder; a property that is set overrides
            /// the matching DEFAULT_ value.
            /// </summary>
            public const string PROP_MAX_POOLED_BUFFERS = "alvirel.analytics.bufferPool.maxCount";
            public const string PROP_MAX_TLS_CHAR_BUFFER_LENGTH = "alvirel.analytics.tlsCharBuffer.maxLength";
            public const string PROP_MAX_UNFLUSHED_QUEUE_LENGTH = "alvirel.analytics.unflushedQueue.maxLength";
            public const string PROP_AGENTLESS_MAX_UNFLUSHED_QUEUE_LENGTH = "alvirel.analytics.agentless.unflushedQueue.maxLength";
            public const string PROP_AUTODATA_MAX_UNFLUSHED_QUEUE_LENGTH = "alvirel.analytics.autodata.unflushedQueue.maxLength";
            public const string PROP_NUM_OF_SINK_WRITER_TASKS = "alvirel.analytics.numOfSinkWriterTasks";
            public const string PROP_AGENTLESS_NUM_OF_SINK_WRITER_TASKS = "alvirel.analytics.agentless.numOfSinkWriterTasks";
            public const string PROP_NUM_OF_AUTO_DATA_PUBLISH_TASKS = "alvirel.analytics.numOfAutoDataPublishTasks";
            public const string PROP_NUM_OF_AUTO_DATA_TRANSFORM_TASKS = "alvirel.analytics.numOfAutoDataTransformTasks";

            public const string PROP_MAX_MESSAGE_SIZE_BYTES = "alvirel.analytics.message.maxSizeBytes";

            /// <summary>
            /// Fallbacks used when the property is absent. Agentless defaults are larger than the
            /// plain ones: 256 against 128 queue entries and 6 against 2 sink writer tasks.
            /// </summary>
            public const int DEFAULT_SIZE_BUFFER_BYTES = 4096;
            public const int DEFAULT_MAX_POOLED_BUFFERS = 65536;
            public const int DEFAULT_MAX_TLS_STRINGBUILDER_LENGTH = 65536;
            public const int DEFAULT_MAX_UNFLUSHED_INPUTS_IN_QUEUE = 128;
            public const int DEFAULT_AGENTLESS_MAX_UNFLUSHED_INPUTS_IN_QUEUE = 256;
            public const int DEFAULT_AUTODATA_MAX_UNFLUSHED_INTPUTS_IN_QUEUE = 128;
            /// <summary>
            /// 10000 ms is 10 seconds; no system property overrides it, only setInputPollMillis.
            /// </summary>
            public const int DEFAULT_INPUT_POLL_MILLIS = 10000;
            public const int DEFAULT_NUM_OF_SINK_WRITERS = 2;
            public const int DEFAULT_AGENTLESS_NUM_OF_SINK_WRITERS = 6;
            public const int DEFAULT_NUM_OF_AUTO_DATA_PUBLISHERS = 1;
            public const int DEFAULT_NUM_OF_AUTO_DATA_TRANSFORMERS = 1;

            /// <summary>
            /// 102400 bytes is 100 KiB, a tenth of MB_IN_BYTES.
            /// </summary>
            public const int DEFAULT_MAX_MESSAGE_SIZE_BYTES = 102400;

            //
            // Package private and final parameters merely for ease of package writing code
            //
            internal readonly int maxPooledBuffers;
            internal readonly int maxTlsCharBufferLength;
            internal readonly int maxUnflushedInputsInQ;
            internal readonly int agentlessMaxUnflusedInputsInQ;
            internal readonly int autoDataMaxUnflushedInputsInQ;
            internal readonly int numOfSinkWriterTasks;
            internal readonly int agentlessNumOfSinkWriterTasks;
            internal readonly int numOfAutoDataPublishTasks;
            internal readonly int numOfAutoDataTransformTasks;
            internal readonly int maxMessageSizeBytes;
            /// <summary>
            /// The only long value; every other parameter is an int.
            /// </summary>
            internal readonly long inputPollMillis;

            /// <summary>
            /// Parameter order differs from field order: inputPollMillis comes sixth, and the last
            /// three ints are maxMessageSizeBytes, then the publish count, then the transform
            /// count. Because most parameters are int, swapped arguments still compile.
            /// </summary>
            public WriterParameters(int maxPooledBuffers, int maxTlsCharBufferLength, int maxUnflushedInputsInQ, int agentlessMaxUnflusedInputsInQ, int autoDataMaxUnflushedInputsInQ, long inputPollMillis, int numOfSinkWriterTasks, int agentlessNumOfSinkWriterTasks, int maxMessageSizeBytes, int numOfAutoDataPublishTasks, int numOfAutoDataTransformTasks)
            {
                // Four values are checked here: the sink writer count and both auto data task
                // counts must be at least 1, while maxMessageSizeBytes may be 0 but not negative.
                // The queue lengths, buffer sizes, agentless sink count and poll interval are
                // stored as given.
                if (numOfSinkWriterTasks < 1)
                {
                    throw new ArgumentException(string.Format("Invalid value [{0}] for numOfSinkWriterTasks, the value must be greater than or equal to 1", numOfSinkWriterTasks));
                }
                if (maxMessageSizeBytes < 0)
                {
                    throw new ArgumentException(string.Format("Invalid value [{0}] for maxMessageSizeBytes, the value must be greater than or equal to 0", maxMessageSizeBytes));
                }
                if (numOfAutoDataPublishTasks < 1)
                {
                    throw new ArgumentException(string.Format("Invalid value [{0}] for numOfAutoDataPublishTasks, the value must be greater than or equal to 1", numOfAutoDataPublishTasks));
                }
                if (numOfAutoDataTransformTasks < 1)
                {
                    throw new ArgumentException(string.Format("Invalid value [{0}] for numOfAutoDataTransformTasks, the value must be greater than or equal to 1", numOfAutoDataTransformTasks));
                }

                this.maxPooledBuffers = maxPooledBuffers;
                this.maxTlsCharBufferLength = maxTlsCharBufferLength;
                this.maxUnflushedInputsInQ = maxUnflushedInputsInQ;
                this.agentlessMaxUnflusedInputsInQ = agentlessMaxUnflusedInputsInQ;
                this.autoDataMaxUnflushedInputsInQ = autoDataMaxUnflushedInputsInQ;
                this.inputPollMillis = inputPollMillis;
                this.numOfSinkWriterTasks = numOfSinkWriterTasks;
                this.agentlessNumOfSinkWriterTasks = agentlessNumOfSinkWriterTasks;
                this.maxMessageSizeBytes = maxMessageSizeBytes;
                this.numOfAutoDataPublishTasks = numOfAutoDataPublishTasks;
                this.numOfAutoDataTransformTasks = numOfAutoDataTransformTasks;
            }

            /// <summary>
            /// Getters return the values fixed at construction.
            /// </summary>
            public virtual int getMaxPooledBuffers()
            {
                return maxPooledBuffers;
            }

            public virtual int getMaxTlsCharBufferLength()
            {
                return maxTlsCharBufferLength;
            }

            public virtual int getMaxUnflushedInputsInQ()
            {
                return maxUnflushedInputsInQ;
            }

            public virtual int getAgentlessMaxUnflushedInputsInQ()
            {
                return agentlessMaxUnflusedInputsInQ;
            }

            public virtual int getAutoDataMaxUnflushedInputsInQ()
            {
                return autoDataMaxUnflushedInputsInQ;
            }

            public virtual int getNumOfSinkWriterTasks()
            {
                return numOfSinkWriterTasks;
            }

            public virtual int getAgentlessNumOfSinkWriterTasks()
            {
                return agentlessNumOfSinkWriterTasks;
            }

            public virtual int getMaxMessageSizeBytes()
            {
                return maxMessageSizeBytes;
            }

            public virtual long getInputPollMillis()
            {
                return inputPollMillis;
            }

            public virtual int getNumOfAutoDataPublishTasks()
            {
                return numOfAutoDataPublishTasks;
            }

            public virtual int getNumOfAutoDataTransformTasks()
            {
                return numOfAutoDataTransformTasks;
            }

            public override string ToString()
            {
                // Each value is followed by its property key in parentheses, for example "65536
                // (alvirel.analytics.bufferPool.maxCount)". inputPollMillis has no key, so it is
                // labelled by its field name.
                return maxPooledBuffers.ToString() + " (" + PROP_MAX_POOLED_BUFFERS + "), " + maxTlsCharBufferLength.ToString() + " (" + PROP_MAX_TLS_CHAR_BUFFER_LENGTH + "), " + maxUnflushedInputsInQ.ToString() + " (" + PROP_MAX_UNFLUSHED_QUEUE_LENGTH + "), " + agentlessMaxUnflusedInputsInQ.ToString() + " (" + PROP_AGENTLESS_MAX_UNFLUSHED_QUEUE_LENGTH + "), " + autoDataMaxUnflushedInputsInQ.ToString() + " (" + PROP_AUTODATA_MAX_UNFLUSHED_QUEUE_LENGTH + "), " + numOfSinkWriterTasks.ToString() + " (" + PROP_NUM_OF_SINK_WRITER_TASKS + "), " + agentlessNumOfSinkWriterTasks.ToString() + " (" + PROP_AGENTLESS_NUM_OF_SINK_WRITER_TASKS + "), " + numOfAutoDataPublishTasks.ToString() + " (" + PROP_NUM_OF_AUTO_DATA_PUBLISH_TASKS + "), " + numOfAutoDataTransformTasks.ToString() + " (" + PROP_NUM_OF_AUTO_DATA_TRANSFORM_TASKS + "), " + maxMessageSizeBytes.ToString() + " (" + PROP_MAX_MESSAGE_SIZE_BYTES + "), " + inputPollMillis.ToString() + " (inputPollMillis)";
            }

            /// <summary>
            /// Mutable staging area for WriterParameters. Its constructor is private, so start() is
            /// the only way to get one, and each instance reads the system properties once, when it
            /// is created.
            /// </summary>
            public class Builder
            {
                internal int maxPooledBuffers;
                internal int maxTlsCharBufferLength;
                internal int maxUnflushedInputsInQ;
                internal int agentlessMaxUnflusedInputsInQ;
                internal int autoDataMaxUnflushedInputsInQ;
                /// <summary>
                /// Holds the value end() passes as the constructor's numOfSinkWriterTasks argument.
                /// </summary>
                internal int numOfSyncWriterTasks;
                internal int agentlessNumOfSinkWriterTasks;
                internal int numOfAutoDataPublishTasks;
                internal int numOfAutoDataTransformTasks;
                internal int maxMessageSizeBytes;
                internal long inputPollMillis;

                /// <summary>
                /// Reads every property on creation, so a value that is not an integer throws from
                /// start(), before any setter can replace it.
                /// </summary>
                private Builder()
                {
                    maxPooledBuffers = readMaxPooledBuffers();
                    maxTlsCharBufferLength = readMaxTlsCharBufferLength();
                    maxUnflushedInputsInQ = readMaxUnflushedQueueLength();
                    agentlessMaxUnflusedInputsInQ = readAgentlessMaxUnflushedQueueLength();
                    autoDataMaxUnflushedInputsInQ = readAutoDataMaxUnflushedQueueLength();
                    numOfSyncWriterTasks = readNumOfSyncWriterTasks();
                    agentlessNumOfSinkWriterTasks = readAgentlessNumOfSinkWriterTasks();
                    numOfAutoDataPublishTasks = readNumOfAutoDataPublishTasks();
                    numOfAutoDataTransformTasks = readNumOfAutoDataTransformTasks();
                    maxMessageSizeBytes = readMaxMessageSizeBytes();
                    // Not read from a system property; only setInputPollMillis changes it.
                    inputPollMillis = WriterParameters.DEFAULT_INPUT_POLL_MILLIS;
                }


                /// <summary>
                /// Convert.ToInt32(string) throws FormatException for non-numeric text and
                /// OverflowException for values beyond the int range; for example "4096" gives
                /// 4096, while "4k" throws.
                /// </summary>
                internal static int readMaxPooledBuffers()
                {
                    return Convert.ToInt32(SystemUtils.getProperty(PROP_MAX_POOLED_BUFFERS, DEFAULT_MAX_POOLED_BUFFERS.ToString() ?? ""));
                }

                internal static int readMaxTlsCharBufferLength()
                {
                    return Convert.ToInt32(SystemUtils.getProperty(PROP_MAX_TLS_CHAR_BUFFER_LENGTH, DEFAULT_MAX_TLS_STRINGBUILDER_LENGTH.ToString() ?? ""));
                }

                internal static int readMaxUnflushedQueueLength()
                {
                    return Convert.ToInt32(SystemUtils.getProperty(PROP_MAX_UNFLUSHED_QUEUE_LENGTH, DEFAULT_MAX_UNFLUSHED_INPUTS_IN_QUEUE.ToString() ?? ""));
                }

                internal static int readAgentlessMaxUnflushedQueueLength()
                {
                    // Same pattern as readMaxPooledBuffers, with Convert.ToString building the
                    // fallback text.
                    return Convert.ToInt32(SystemUtils.getProperty(PROP_AGENTLESS_MAX_UNFLUSHED_QUEUE_LENGTH, Convert.ToString(DEFAULT_AGENTLESS_MAX_UNFLUSHED_INPUTS_IN_QUEUE)));
                }

                internal static int readAutoDataMaxUnflushedQueueLength()
                {
                    return Convert.ToInt32(SystemUtils.getProperty(PROP_AUTODATA_MAX_UNFLUSHED_QUEUE_LENGTH, Convert.ToString(DEFAULT_AUTODATA_MAX_UNFLUSHED_INTPUTS_IN_QUEUE)));
                }

                internal static int readNumOfSyncWriterTasks()
                {
                    return Convert.ToInt32(SystemUtils.getProperty(PROP_NUM_OF_SINK_WRITER_TASKS, DEFAULT_NUM_OF_SINK_WRITERS.ToString() ?? ""));
                }

                internal static int readAgentlessNumOfSinkWriterTasks()
                {
                    return Convert.ToInt32(SystemUtils.getProperty(PROP_AGENTLESS_NUM_OF_SINK_WRITER_TASKS, Convert.ToString(DEFAULT_AGENTLESS_NUM_OF_SINK_WRITERS)));
                }

                internal static int readNumOfAutoDataPublishTasks()
                {
                    return Convert.ToInt32(SystemUtils.getProperty(PROP_NUM_OF_AUTO_DATA_PUBLISH_TASKS, Convert.ToString(DEFAULT_NUM_OF_AUTO_DATA_PUBLISHERS)));
                }

                internal static int readNumOfAutoDataTransformTasks()
                {
                    return Convert.ToInt32(SystemUtils.getProperty(PROP_NUM_OF_AUTO_DATA_TRANSFORM_TASKS, Convert.ToString(DEFAULT_NUM_OF_AUTO_DATA_TRANSFORMERS)));
                }

                internal static int readMaxMessageSizeBytes()
                {
                    return Convert.ToInt32(SystemUtils.getProperty(PROP_MAX_MESSAGE_SIZE_BYTES, DEFAULT_MAX_MESSAGE_SIZE_BYTES.ToString() ?? ""));
                }

                public static Builder start()
                {
                    return new Builder();
                }

                /// <summary>
                /// Setters return the builder for chaining. Only six values have setters; the
                /// agentless and auto data queue lengths, the agentless sink count, and the publish
                /// and transform counts come only from system properties or defaults.
                /// </summary>
                public virtual Builder setMaxPooledBuffers(int maxPooledBuffers)
                {
                    this.maxPooledBuffers = maxPooledBuffers;
                    return this;
                }

                public virtual Builder setMaxTlsCharBufferLength(int maxTlsCharBufferLength)
                {
                    this.maxTlsCharBufferLength = maxTlsCharBufferLength;
                    return this;
                }

                public virtual Builder setMaxUnflushedInputsInQ(int maxUnflushedInputsInQ)
                {
                    this.maxUnflushedInputsInQ = maxUnflushedInputsInQ;
                    return this;
                }

                /// <summary>
                /// Not checked here; a value below 1 is rejected only when end() constructs the
                /// parameters.
                /// </summary>
                public virtual Builder setNumOfSyncWriterTasks(int numOfSyncWriterTasks)
                {
                    this.numOfSyncWriterTasks = numOfSyncWriterTasks;
                    return this;
                }

                public virtual Builder setInputPollMillis(long inputPollMillis)
                {
                    this.inputPollMillis = inputPollMillis;
                    return this;
                }

                /// <summary>
                /// A negative value is accepted here and rejected only by end().
                /// </summary>
                public virtual Builder setMaxMessageSizeBytes(int maxMessageSizeBytes)
                {
                    this.maxMessageSizeBytes = maxMessageSizeBytes;
                    return this;
                }

                /// <summary>
                /// Each call builds a new WriterParameters from the builder's current values, so
                /// further setter calls do not change an object already returned. Throws
                /// ArgumentException when a checked count is below 1 or the message size is
                /// negative.
                /// </summary>
                public virtual WriterParameters end()
                {
                    return new WriterParameters(maxPooledBuffers, maxTlsCharBufferLength, maxUnflushedInputsInQ, agentlessMaxUnflusedInputsInQ, autoDataMaxUnflushedInputsInQ, inputPollMillis, numOfSyncWriterTasks, agentlessNumOfSinkWriterTasks, maxMessageSizeBytes, numOfAutoDataPublishTasks, numOfAutoDataTransformTasks);
                }
            }
    }
}
