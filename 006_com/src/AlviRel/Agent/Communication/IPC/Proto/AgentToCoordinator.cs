/*
 * Integer codes for the requests an agent sends and the status a reply carries, both kept as
 * explicit enum values.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
    internal enum Command
    {
      UNKNOWN = 0,
      GET_PROFILER_CONFIGURATION = 1,
      GET_APP_AGENT_CONFIGURATION = 2,
      GET_PERF_COUNTER_VALUES = 3,
      GET_INTERCEPTOR_CONTEXT = 4,
      IS_METHOD_TO_INSTRUMENT = 5,
      REGISTER_ASSEMBLY_PATH = 6,
      REGISTER_NODE = 7,
      REGISTER_PROFILER_SHUTDOWN = 8,
      PREPARE_LOGS_FOR_UPLOAD = 9,
      CONTROL_INSTANCE_COUNTING = 10,
      GET_INSTANCE_COUNTS = 11,
      SEND_DIAGNOSTIC = 12,
      GET_PROFILER_CONFIG_LASTUPDATE = 13
    }
  
    internal enum CommandStatus
    {
      /// <summary>
      /// RESPONSE_FAIL is 0, so an unset or default status reads as a failure and never as OK.
      /// </summary>
      RESPONSE_FAIL = 0,
      OK = 1,
      ERR = 2
    }
  
}
