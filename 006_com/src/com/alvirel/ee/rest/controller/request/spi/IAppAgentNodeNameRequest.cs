/*
 * Standalone request for a node name. The caller sets the install directory, agent version, node
 * prefix, application name, tier name (the parameter of setApplicationComponentName) and unique
 * host name, sends the request, then reads getNodeName.
 */
namespace com.alvirel.ee.rest.controller.request.spi
{
    using com.alvirel.ee.util.spi;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;

    public interface IAppAgentNodeNameRequest
    {
        IHttpExecutionResponse sendRequest();

        void setAgentInstallDirectory(string installDirectory);

        void setAgentVersion(string version);

        void setNodePrefix(string prefix);

        void setApplicationName(string applicationName);

        void setApplicationComponentName(string tierName);

        void setUniqueHostName(string uniqueHostName);

        string getNodeName();
    }
}
