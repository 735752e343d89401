namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
    /// <summary>
    /// Marks the objects a request data store keeps as metadata under a RequestDataStoreMetadataType.
    /// </summary>
    public interface ITranslationPlaceHolder
    {
    }
}
