/*
 * Exit component for a cross-application call: the base gets CROSS_APPLICATION scope, the foreign
 * app id becomes the component id, and it always counts as foreign.
 */
using com.alvirel.ee.agent.util.javalang;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ExitForeignAppComponent : AExitComponent
    {
        public ExitForeignAppComponent(string foreignAppId, ADLong backendId)
            : base(backendId, ExitComponentScope.CROSS_APPLICATION)
        {
            setComponentId(foreignAppId);
        }

        public override bool isComponentIsAForeignAppId()
        {
            return true;
        }
    }
}
