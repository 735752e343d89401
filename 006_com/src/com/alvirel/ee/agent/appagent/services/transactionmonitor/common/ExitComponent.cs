/*
 * An exit component identified by a numeric id. It keeps the ADLong, passes its string form to the
 * base class, and always reports that the id is not a foreign application id.
 */
using com.alvirel.ee.agent.util.javalang;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class ExitComponent
		: AExitComponent
	{
		internal sealed class ComponentCount
		{
			internal int count;
		}
		private ADLong componentId;
		private ExitComponent()
		{
		}
		public ExitComponent(ADLong backendId) : base(backendId)
		{
		}
		public ExitComponent(ADLong componentId, ADLong backendId) : this(backendId)
		{
			this.setComponentId(componentId);
		}
		public virtual void setComponentId(ADLong componentId)
		{
			this.componentId = componentId;
			// The ADLong and string forms stay in step only when the id is set through this
			// method.
			this.setComponentId(componentId.ToString());
		}
		public override bool isComponentIsAForeignAppId()
		{
			return false;
		}
	}
}
