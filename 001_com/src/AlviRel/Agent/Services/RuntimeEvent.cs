/*
 * Base for runtime events, stamping each one with its creation time in UTC.
 */
namespace AlviRel.Agent.Services
{
  using System;

  public abstract class RuntimeEvent
  {
    public DateTime EventTime { get; }

    protected RuntimeEvent()
    {
      this.EventTime = DateTime.UtcNow;
    }
  }
}
