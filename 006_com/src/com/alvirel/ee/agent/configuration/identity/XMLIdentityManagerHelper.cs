/*
 * Exposes fileExists, which returns true for any path without touching the file system.
 */
namespace com.alvirel.ee.agent.configuration.identity {
    public class XMLIdentityManagerHelper {
        internal static bool fileExists(string path) {
            return true;
        }
    }
}
