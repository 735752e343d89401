/*
 * Implements the config-file change listener with an empty constructor and empty methods, each
 * marked JavaNotImplemented. Initialising, registering listeners, applying rules, and file change
 * or delete notifications therefore have no effect.
 */
using AlviRel.Common.Translation;
using com.alvirel.ee.util.csspecific.collections;
namespace com.alvirel.ee.agent.appagent.kernel.custom.interceptors
{
    public class CustomRuleApplier : com.alvirel.ee.agent.appagent.kernel.spi.IConfigFileChangeListener
    {
        [JavaNotImplemented]
        public CustomRuleApplier()
        {
        }

        [JavaNotImplemented]
        public void init(com.alvirel.ee.util.csspecific.collections.ADMap<string, string> props)
        {
        }

        [JavaNotImplemented]
        public void addNodePropertyListener()
        {
        }

        [JavaNotImplemented]
        public void applyAllCustomRules()
        {
        }

        [JavaNotImplemented]
        public void onChange(string fileName, long lastModifiedTime, long newModifiedTime)
        {
        }

        [JavaNotImplemented]
        public void onDelete(string filePath)
        {
        }
    }
}
