/*
 * Builds one machine snapshot. It refreshes IIS pool data when an IIS source was given, gathers
 * process data and CPU usage, then gathers pool data. The combined state is serialized to protobuf
 * and gzipped, then wrapped with a summary holding the machine id, local and controller-adjusted
 * start times, and memory and CPU usage. Collect returns null while Disabled is set, and callers
 * treat null as nothing to queue. Collect reuses the IIS source's instance state, and both shown
 * callers lock on the collector around it.
 */
using System;

using Vhfd = com.alvirel.ee.agent.commonservices.timeskewhandling;
using Utils = AlviRel.Utils;
using Conf = AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.MachineSnapshot
{
    class MachineSnapshotCollector
    {
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.snapshot.MachineSnapshotCollector");

        private readonly Vhfd.spi.IControllerTimeSkewHandler _skewHandler;
        private readonly ProcessDataSource _processDataSource;
        private readonly IisAppPoolDataSource _iisAppPoolDataSource; // nullable
        /// <summary>
        /// False exactly when no IIS source was passed; it guards every use of the nullable source.
        /// </summary>
        private readonly bool _shouldCollectIisInfo = true;

        public bool Disabled { get; set; }

        /// <summary>
        /// Builds a process-only collector by chaining to the main constructor with no IIS source.
        /// </summary>
        public MachineSnapshotCollector(ProcessDataSource processDataSource, Vhfd.spi.IControllerTimeSkewHandler skewHandler) : this(processDataSource, null, skewHandler) { }

        public MachineSnapshotCollector(ProcessDataSource processDataSource, IisAppPoolDataSource appPoolDataSource, Vhfd.spi.IControllerTimeSkewHandler skewHandler)
        {
            _skewHandler = skewHandler;
            _processDataSource = processDataSource;
            _iisAppPoolDataSource = appPoolDataSource;

            if (_iisAppPoolDataSource == null)
            {
                _shouldCollectIisInfo = false;
            }
        }

        public MachineSnapshotData Collect()
        {
            if (Disabled) return null;
            // Runs before the start time is read, so the timestamp is taken after the WMI
            // preparation queries.
            if (_shouldCollectIisInfo) _iisAppPoolDataSource.PrepareForCollection();

            var startTime = com.alvirel.ee.util.clock.ClockUtils.getCurrentTime();

            var state = new DotNetMachineSnapshotState();

            int cpuUsage;
            // CPU usage comes back from the process source, not from MachineUtils, and is copied
            // into the summary after the initializer.
            _processDataSource.Collect(state.ProcessInfo, out cpuUsage);

            if (_shouldCollectIisInfo) _iisAppPoolDataSource.Collect(state.PoolInfo);

            int originalLen;
            var compressed = CompressDotNetMachineSnapshotState(state, out originalLen);

            MachineSnapshotData data = new MachineSnapshotData
            {
                MachineSnapshotDataSummary = new MachineSnapshotDataSummary
                {
                    MachineId = Convert.ToInt64(Agent.Communication.AgentContext.MachineID),
                    LocalStartTime = startTime,
                    ControllerTime = _skewHandler.adjustWithSkew(startTime),
                    MemoryUsage = MachineUtils.GetMemoryUsagePercent()
                },
                MachineSnapshotContents = new MachineSnapshotContents
                {
                    IsCompressed = true,
                    CompressedData = compressed,
                    OriginalLength = originalLen
                }
            };

            data.MachineSnapshotDataSummary.CpuUsage = cpuUsage;

            return data;
        }

        /*
         * Get compressed data in Protobuf form.
         */
        private static Google.Protobuf.ByteString CompressDotNetMachineSnapshotState(DotNetMachineSnapshotState state, out int originalLen)
        {
            var payload = Utils.Communication.ProtobufPayload.Convert(state);

            originalLen = payload.Length;

            using (var ms = new System.IO.MemoryStream())
            {
                // leaveOpen is true so the MemoryStream stays usable after the GZipStream is
                // disposed; disposal writes the final gzip block, which is why the stream is read
                // only after this using ends.
                using (var zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress,
                    true))
                {
                    zip.Write(payload, 0, payload.Length);
                    zip.Flush();
                }

                // Rewinds so that FromStream copies the whole compressed buffer from its start.
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                return Google.Protobuf.ByteString.FromStream(ms);
            }
        }
    }
}
