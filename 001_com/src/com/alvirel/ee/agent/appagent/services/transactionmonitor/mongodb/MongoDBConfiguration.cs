/*
 * Always reports BSON collection insertion as off and ignores both config registration and
 * property change notices, so no setting can turn it on.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb
{
    public class MongoDBConfiguration : IServicePropertyListener
    {
        public virtual bool isInsertBSONCollectionEnabled()
        {
            return false;
        }

        public virtual void registerConfigProperties(IConfigManager configManager)
        {
        }

        public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
        {
        }
    }
}
