/*
 * Takes a nullable session type and an ADHashSet of TransientEventData to send, so the session
 * type may be null.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;
namespace com.alvirel.ee.agent.commonservices.transientoperations
{
    public interface ITransientSessionOperationCallback
    {
        void addOperationResults(TransientOperationConstants.SESSION_TYPE? sessionType, ADHashSet<TransientEventData> eventsToSend);
    }
}
