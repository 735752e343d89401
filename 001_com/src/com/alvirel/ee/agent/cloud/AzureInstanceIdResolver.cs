/*
 * Exposes only a single public attribute name constant and has no other members.
 */
using AlviRel.Common.Translation;
using AlviRel.Log;

namespace com.alvirel.ee.agent.cloud
{
    using ILogger = AlviRel.Log.ILogger;

    public class AzureInstanceIdResolver
    {
        public const string ATTRIBUTE_NAME = "alvirelAzureVmId";
    }
}
