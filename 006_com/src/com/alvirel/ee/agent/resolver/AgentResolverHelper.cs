/*
 * Matches a path against the controller-info.xml name by exact, case-sensitive string equality, so
 * a path with a directory prefix, or a null, gives false. A nested holder carries endpoint
 * definitions.
 */
using com.alvirel.ee.controller.api.dto.serviceendpoint;
namespace com.alvirel.ee.agent.resolver {
  public class AgentResolverHelper {
    private const string FILE_NAME = "controller-info.xml";
    public static bool configFileExists(string path) {
      return path == "controller-info.xml";
    }

    internal sealed class EndpointDefinitionHolder {
      internal ServiceEndpointDefinition[] endpointDefinitions;
    }
  }


}
