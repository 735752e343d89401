/*
 * Static helpers for exit components: isForeignComponent is false for null, and the identifier
 * builder adds "ExApp:" before the target for federated foreign components and "App:" for
 * cross-application ones; for a federated component with target "42" it returns "ExApp:42".
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ExitComponentHelper
    {
        public static bool isForeignComponent(AExitComponent exitComponent)
        {
            return exitComponent != null && exitComponent.isComponentIsAForeignAppId();
        }

        public static string constructFormattedExitComponentIdentifier(AExitComponent exitComponent, string toComponent)
        {
            string identifier = toComponent;
            bool isForeign = isForeignComponent(exitComponent);
            // Non-foreign components, and foreign ones with any other scope, get the target
            // unchanged.
            if (isForeign)
            {
                if (exitComponent.getExitComponentScope().GetValueOrDefault() == ExitComponentScope.FEDERATED)
                {
                    identifier = "ExApp:" + toComponent;
                }
                else if (exitComponent.getExitComponentScope().GetValueOrDefault() == ExitComponentScope.CROSS_APPLICATION)
                {
                    identifier = "App:" + toComponent;
                }
            }

            return identifier;
        }
    }
}
