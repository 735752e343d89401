namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi
{
    /// <summary>
    /// The business transaction an error belongs to: a locally known BT id, or the registration
    /// info of a BT not yet registered.
    /// </summary>
    public interface IRegisteredBTKey
    {
        bool hasRemoteRegisteredBTInfo();

        com.alvirel.ee.agent.appagent.services.transactionmonitor.common.RegisteredBTInfo getRegisteredBTInfo();

        long? getBtId();
    }
}
