/*
 * Binds the IPC handlers to a named pipe server: the constructor starts a NamedPipeServer whose
 * callback is ProcessRequest, and every incoming command is dispatched to the matching inherited
 * handler. The handler's protobuf reply, or null for commands without one, is serialized together
 * with a status code by the server. The resulting bytes are returned to be written back to the
 * client. Pipe ownership validation is turned on except when running as a console.
 */
using System.Management;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Shared.Communication.IPC;
using AlviRel.Log;
using Google.Protobuf;

namespace AlviRel.Coordinator.Communication.IPC
{
    internal class CoordinatorCommunicator : ACoordinatorCommunicator
    {
        private readonly NamedPipeServer _server;

        internal CoordinatorCommunicator(bool isConsole)
        {
            // isConsole is inverted here, so a console run passes false and the server skips pipe
            // ownership validation.
            _server = new NamedPipeServer(Log, ProcessRequest, !isConsole);
        }

        /// <summary>
        /// Blocks for up to timeOut milliseconds until the listener has created its first pipe
        /// instance, and returns false on timeout.
        /// </summary>
        internal bool WaitForNamedPipeReady(int timeOut)
        {
            return _server.WaitForNamedPipeReady(timeOut);
        }

        private byte[] ProcessRequest(Command cmd, byte[] msg)
        {
            Log.Trace($"Processing {cmd} request");
            IMessage response = null;
            // Starts as ResponseFail and is changed to Ok only by a recognised command, so Unknown
            // and unhandled commands reply with a failure status and a null message. Ok means the
            // command was dispatched, not that data came back: a handler that returns null because
            // configuration is not ready still gets Ok.
            CommandStatus responseCode = CommandStatus.ResponseFail;

            switch (cmd)
            {
                case Command.GetProfilerConfiguration:
                    response = GetProfilerConfiguration(msg);
                    responseCode = CommandStatus.Ok;
                    break;
                case Command.GetAppAgentConfiguration:
                    response = GetAppAgentConfiguration(msg);
                    responseCode = CommandStatus.Ok;
                    break;
                case Command.GetProfilerIdentity:
                    response = GetProfilerIdentity(msg);
                    responseCode = CommandStatus.Ok;
                    break;
                case Command.GetPerfCounterValues:
                    response = GetPerformanceCounterValues(msg);
                    responseCode = CommandStatus.Ok;
                    break;
                // RegisterNode and RegisterProfilerShutdown return nothing, so response stays null
                // and only the Ok status is serialized.
                case Command.RegisterNode:
                    RegisterNode(msg);
                    responseCode = CommandStatus.Ok;
                    break;
                case Command.RegisterProfilerShutdown:
                    RegisterProfilerShutdown(msg);
                    responseCode = CommandStatus.Ok;
                    break;
                case Command.PrepareLogsForUpload:
                    response = PrepareLogsForUpload(msg);
                    responseCode = CommandStatus.Ok;
                    break;
                case Command.GetProfilerConfigLastupdate:
                    response = GetConfigLastUpdated(msg);
                    responseCode = CommandStatus.Ok;
                    break;
                case Command.GetClrPerfMetricsConfig:
                    response = GetClrPerfMetricsConfig();
                    responseCode = CommandStatus.Ok;
                    break;
                // These two values come from a separate proto Command enum and are cast by number
                // into this Command type, so they can share the switch.
                case (Command)AlviRel.Agent.Communication.IPC.proto.Command.CONTROL_INSTANCE_COUNTING:
                    response = ControlInstanceCounting(msg);
                    responseCode = CommandStatus.Ok;
                    break;
                case (Command)AlviRel.Agent.Communication.IPC.proto.Command.GET_INSTANCE_COUNTS:
                    response = GetInstanceCounts(msg);
                    responseCode = CommandStatus.Ok;
                    break;
                case Command.Unknown:
                    Log.Warn("unknown command");
                    break;
                default:
                    Log.Warn("unhandled command");
                    break;
            }

            // Exceptions thrown by a handler are not caught in this method; they propagate to the
            // server's HandleRequest, which logs them.
            byte[] buf = _server.SerializeResponse(responseCode, response);

            // buf can be null, hence the length guard in the trace line.
            Log.Trace($"Processed {cmd} request with {(buf == null ? 0 : buf.Length)} bytes");
            return buf;
        }
    }
}
