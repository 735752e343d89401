/*
 * Defines a public contract for a node-name request. Setters supply the install directory,
 * version, prefix, application, tier and unique host name; sendRequest returns an HTTP execution
 * response, and getNodeName exposes the name.
 */
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request.spi
{

    public interface IAppAgentNodeNameRequest
    {

        IHttpExecutionResponse sendRequest();

        void setAgentInstallDirectory(string installDirectory);

        void setAgentVersion(string version);

        void setNodePrefix(string prefix);

        void setApplicationName(string applicationName);

        /// <summary>
        /// The parameter is named tierName, although the method name says application component.
        /// </summary>
        void setApplicationComponentName(string tierName);

        void setUniqueHostName(string uniqueHostName);

        string getNodeName();
    }
}
