/*
 * Resolves one setting by checking a system property first and an environment variable second,
 * logging which source supplied it.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.agent.util
{
    class AgentSystemUtil
    {
        public static string getProperty(string sysPropKey, string envVarKey,
                    string propertyName, ILogger logger)
        {
            String property = SystemUtils.getProperty(sysPropKey);
            if (property != null)
            {
                logger.Info($"Read property [{propertyName}] from system property [{sysPropKey}]");
                return property;
            }
            else
            {
                property = SystemUtils.getenv(envVarKey);
                if (property != null)
                {
                    logger.Info($"Read property [{propertyName}] from environment variable [{envVarKey}]");
                }
            }
            // Null when neither source has a value; a system property wins even if the environment
            // variable is also set.
            return property;
        }
    }
}
