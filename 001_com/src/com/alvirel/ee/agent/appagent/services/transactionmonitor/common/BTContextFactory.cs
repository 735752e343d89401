/*
 * Each call returns a new BTContext, which callers see only through the IBTContext interface.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using IBTContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext;

	public class BTContextFactory
	{

		public virtual IBTContext createNewBTContext()
		{
			return new BTContext();
		}
	}

}
