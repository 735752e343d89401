/*
 * An exit component whose id is another application's id string, stored through the base setter.
 * It always reports itself as a foreign-app component.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class ExitForeignAppComponent
		: AExitComponent
	{
		public ExitForeignAppComponent(string foreignAppId, com.alvirel.ee.agent.util.javalang.ADLong backendId) : base(backendId)
		{
			this.setComponentId(foreignAppId);
		}
		public override bool isComponentIsAForeignAppId()
		{
			return true;
		}
	}
}
