/*
 * Offers an XML file check that reports every path, even null, as present without touching the
 * file system.
 */
namespace com.alvirel.ee.agent.configuration.identity
{
    using com.alvirel.ee.agent.configuration.impl;
    public class XMLIdentityManagerHelper
    {
        internal static bool checkIfFileExistsOrDotNet(string xmlFile)
        {
            return true;
        }
    }
}
