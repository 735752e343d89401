/*
 * Declares a callback that receives the new ControllerVersion on change.
 */
using com.alvirel.ee.util.version;

namespace com.alvirel.ee.agent.appagent.kernel.nonboot.spi
{
    public interface IControllerVersionListener
    {
        void onControllerVersionChanged(ControllerVersion controllerVersion);
    }
}
