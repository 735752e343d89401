/*
 * Holds the services a deadlock detector needs. The event service is kept directly; the
 * configuration channel and the scheduler go into an XMLConfigData.a instance. schedule does not
 * start any work here.
 */
using com.alvirel.ee.util.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.controller.api.util;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.thread
{
  public class DeadlockDetector : IDeadlockDetector {
    
    private IEventGenerationService eventGenerationService;

    private XMLConfigData.a configData = new XMLConfigData.a();
    /// <summary>
    /// configChannel is stored in configData.w and scheduler in configData.l. Each detector creates
    /// its own configData, so these values are not shared.
    /// </summary>
    public DeadlockDetector(IEventGenerationService eventService, 
        IConfigurationChannel configChannel, ci scheduler) { 
      eventGenerationService = eventService;
      this.configData.w = configChannel as IConfigurationChannel;
      configData.l = scheduler;
    }

    /// <summary>
    /// The interval argument p is not read, and no task is created.
    /// </summary>
    public void schedule(int p)
    {
    }
    /// <summary>
    /// Wraps a single task field so it can be passed around and replaced as one object.
    /// </summary>
    internal sealed class ScheduledTaskHolder { internal cg task; internal ScheduledTaskHolder() { } }
    /// <summary>
    /// Captures one thread's name, id, lock, wait and suspend flags, and its call elements. All
    /// flags default to false.
    /// </summary>
    internal sealed class ThreadState {
      internal bool locked;
      internal string threadName;
      internal int threadId;
      internal bool waiting;
      internal bool suspended;
      internal com.alvirel.ee.util.collections.vk<com.alvirel.ee.controller.api.dto.transactionmonitor.CallElement> callElements;
      internal ThreadState() { }
    }
  }
}
