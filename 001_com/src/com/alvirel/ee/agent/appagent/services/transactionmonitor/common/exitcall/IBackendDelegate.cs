using com.alvirel.ee.rest.controller.request.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
    /// <summary>
    /// Adds the backends waiting for registration to a BT registration request and takes the
    /// controller's answer.
    /// </summary>
    public interface IBackendDelegate
    {
        void updateRequest(IBTRegistrationRequest request);

        void processResponse(BTRegistrationResponseObject responseObject);
    }
}
