using System;

using RalbevelSerializable = com.alvirel.ee.RalbevelSerializable;
using Serializable = AlviRel.Utils.Wrappers.Serializable;
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    /// <summary>
    /// Plain data record for a delay on a named resource; all fields start as null or zero until
    /// set.
    /// </summary>
    public class ResourceDelay : RalbevelSerializable, Serializable
  {
    /// <summary>
    /// The name of the resource.
    /// </summary>
    private string resourceName;

    /// <summary>
    /// The start time of the delay.
    /// </summary>
    private long startTime;

    /// <summary>
    /// The amount of delay.
    /// </summary>
    private long delay;

    /// <summary>
    /// Default ctor -- required by all serializable DTO classes. </summary>
    public ResourceDelay()
    {
    }

    /// @return the delay 
    public virtual long getDelay()
    {
      // Units for delay and startTime are not set here; callers have to agree on them.
      return delay;
    }

    /// <summary>
    /// Set the delay </summary>
    /// <param name="delay"> the delay to set </param>
    public virtual void setDelay(long delay)
    {
      // Any long is accepted, including zero or negative values.
      this.delay = delay;
    }

    /// @return the resourceName 
    public virtual string getResourceName()
    {
      return resourceName;
    }

    /// <summary>
    /// Set the resourceName </summary>
    /// <param name="resourceName"> the resourceName to set </param>
    public virtual void setResourceName(string resourceName)
    {
      this.resourceName = resourceName;
    }

    /// @return the startTime 
    public virtual long getStartTime()
    {
      return startTime;
    }

    /// <summary>
    /// Set the startTime </summary>
    /// <param name="startTime"> the startTime to set </param>
    public virtual void setStartTime(long startTime)
    {
      this.startTime = startTime;
    }
  }
}
