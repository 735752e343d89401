/*
 * An ErrorConfiguration subtype with no members of its own; getDefaultValue returns a new instance
 * from the parameterless constructor, so its settings are whatever ErrorConfiguration sets up.
 */
namespace com.alvirel.ee.controller.api.dto
{
    public class NodeJsErrorConfiguration : ErrorConfiguration
    {
        private const long serialVersionUID = 1L;

        public static NodeJsErrorConfiguration getDefaultValue()
        {
            NodeJsErrorConfiguration nodeJsErrorConfiguration = new NodeJsErrorConfiguration();

            return nodeJsErrorConfiguration;
        }
    }
}
