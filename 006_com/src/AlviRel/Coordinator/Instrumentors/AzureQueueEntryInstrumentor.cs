/*
 * Attaches one transformation, tagged with the Azure queue entry transaction constant, to three
 * queue-polling method matches and registers that set for two CloudQueue class names.
 */
using AlviRel.Agent.Conf;
using AlviRel.Utils.Wrappers;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class AzureQueueEntryInstrumentor : AInstrumentor
    {
        public AzureQueueEntryInstrumentor() : base(false)
        {
            MethodTransformation methodTransformation = new MethodTransformation(CoordinatorConstants.POLL_AZURE_QUEUE_ENTRY_TXN, -1);
            // Both classes below receive this same array instance, so they share these matches.
            MethodMatch[] match1 = new MethodMatch[] { new MethodMatch(CloudMessagesStuff.PollsForMessages, methodTransformation), new MethodMatch(AzureWrappers.getQueueMessages, methodTransformation), new MethodMatch(QueueClientStuff.ReceiveMessageInternal, methodTransformation) };
            this.AddClassToInstrument(AzureWrappers.CloudQueue, match1);
            this.AddClassToInstrument(AzureStorageClientWrappers.CloudQueue, match1);
        }
    }
}
