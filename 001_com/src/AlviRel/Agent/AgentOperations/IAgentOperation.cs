/*
 * Declares an agent operation that is initialized from a controller operation DTO, started,
 * cancelled and polled for status.
 */
namespace AlviRel.Agent.AgentOperations
{
    internal interface IAgentOperation
    {
        void Init(com.alvirel.ee.controller.api.dto.AppAgentOperation operations);

        void Start();

        void Cancel();

        com.alvirel.ee.controller.api.constants.AppAgentOperationStatus GetOperationStatusUpdates();
    }
}
