/*
 * Holds a replaceable runnable measurer through a setter and getter pair.
 */
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.util.csspecific.scheduler
{
    public interface IAgentSchedulerMeasurerProvider
    {
        void setAgentRunnableMeasurer(IAgentRunnableMeasurer runnableMeasurer);
        IAgentRunnableMeasurer getAgentRunnableMeasurer();
    }
}
