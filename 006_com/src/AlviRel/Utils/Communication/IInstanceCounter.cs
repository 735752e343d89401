/*
 * Interface that returns a protobuf instance-count response for the given pid.
 */
using AlviRel.Agent.Communication.IPC.Proto;

namespace AlviRel.Utils.Communication
{
    internal interface IInstanceCounter
    {
        GetInstanceCountsResponse GetInstanceCounts(int pid);
    }
}
