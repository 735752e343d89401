/*
 * Carries the new event processing policy to the handlers of a policy-updated event.
 */
namespace AlviRel.Agent.Services
{
  using System;

  public class PolicyUpdatedEventArgs : EventArgs
  {
    public IEventProcessingPolicy Policy { get; }

    public PolicyUpdatedEventArgs(IEventProcessingPolicy policy)
    {
      this.Policy = policy;
    }
  }
}
