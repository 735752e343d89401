/*
 * Agent component that checks whether a process execution event is allowed.
 */
using AlviRel.Agent.Services;
using AlviRel.Common;

namespace AlviRel.Agent.Services
{
    public interface IProcessEventAdvisor : IAgentComponent
    {
        void ValidateEventAllowed(ProcessExecuteEvent processEvent);
    }
}
