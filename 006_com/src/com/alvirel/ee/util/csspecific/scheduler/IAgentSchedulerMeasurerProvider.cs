/*
 * Holds the runnable measurer that a scheduler uses, which can be set and read.
 */
namespace com.alvirel.ee.util.csspecific.scheduler
{
	public interface IAgentSchedulerMeasurerProvider
	{
		void setAgentRunnableMeasurer(IAgentRunnableMeasurer runnableMeasurer);

		IAgentRunnableMeasurer getAgentRunnableMeasurer();
	}

}
