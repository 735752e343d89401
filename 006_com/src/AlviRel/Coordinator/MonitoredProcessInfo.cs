/*
 * Holds the identity of one monitored process (name, id, type, expected success exit code and its
 * Process object) and collects the node ids attached to it. Node ids accumulate through AddNodeId
 * and are read back by GetNodesAsEntityDefinitions as application component node entity
 * definitions. Both methods lock on the list object itself. Only ApplicationPool and
 * RestrictedMode can change after construction.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using System.Collections.Generic;

namespace AlviRel.Coordinator
{
    public class MonitoredProcessInfo
    {
        public const int IIS_SUCCESS_EXIT_CODE = -2;

        private readonly string _processName;
        private readonly int _processId;
        private readonly MonitoredProcessTypes _monitoredProcessType;
        private readonly int _successExitCode;
        private readonly System.Diagnostics.Process _process;
        private List<long> _nodeIdsList;


        /// <summary>
        /// The node id list starts empty, so GetNodesAsEntityDefinitions returns an empty list
        /// until AddNodeId has been called.
        /// </summary>
        public MonitoredProcessInfo(string processName, int processId, string applicationPool, MonitoredProcessTypes monitoredProcessType, int successExitCode, System.Diagnostics.Process process)
        {
            _processName = processName;
            _processId = processId;
            ApplicationPool = applicationPool;
            _monitoredProcessType = monitoredProcessType;
            _successExitCode = successExitCode;
            _nodeIdsList = new List<long>();
            _process = process;
        }

        /// <summary>
        /// Shortened the version of the event Log
        /// </summary>
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.MonitoredProcessInfo");

        public enum MonitoredProcessTypes
        {
            Iis,
            Standalone,
            WindowsService,
            None
        }

        public string ProcessName => _processName;
        public int ProcessId => _processId;
        public string ApplicationPool { get; set; }
        public MonitoredProcessTypes MonitoredProcessType => _monitoredProcessType;
        public int SuccessExitCode => _successExitCode;
        public bool RestrictedMode { get; set; }
        public List<long> NodeIdsList => _nodeIdsList ;
        public System.Diagnostics.Process Process => _process;

        /// <summary>
        /// Adds the specified node id to the list of node ids. This method is thread safe.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        public void AddNodeId(long nodeId)
        {
            // Locks on the same list object that GetNodesAsEntityDefinitions locks, so an add
            // cannot run during its foreach, which would otherwise throw
            // InvalidOperationException.
            lock (_nodeIdsList)
            {
                _nodeIdsList.Add(nodeId);
            }
        }

        public List<EntityDefinition> GetNodesAsEntityDefinitions()
        {
            // A new list is built on each call, so the caller gets a snapshot that later AddNodeId
            // calls do not change; for example, ids 5 and 7 give two APPLICATION_COMPONENT_NODE
            // definitions, in that order.
            var list = new List<EntityDefinition>();
            lock (_nodeIdsList)
            {
                foreach (var nodeId in _nodeIdsList)
                {
                    list.Add(new EntityDefinition(EntityType.APPLICATION_COMPONENT_NODE, nodeId));
                }

            }

            return list;
        }
    }
}
