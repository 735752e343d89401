namespace com.alvirel.ee.agent.util.bounded.collections
{
    /// <summary>
    /// The configuration source that bounds enforcers read their override property from and
    /// register with for later changes of it.
    /// </summary>
    public interface IBoundedCollectionConfigManager
    {
        string queryServiceProperty(string serviceName, string propName);

        void registerForConfigUpdate(string serviceName, string propName, BoundsEnforcer boundsEnforcer);
    }
}
