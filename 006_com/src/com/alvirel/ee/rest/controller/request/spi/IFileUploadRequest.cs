/*
 * Collects File objects through addFile and sends them with its own sendRequest, outside
 * IAgentRequest.
 */
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.rest.controller.request.spi
{
    using com.alvirel.ee.util.spi;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;

    public interface IFileUploadRequest
    {
        void addFile(File file);

        IHttpExecutionResponse sendRequest();
    }
}
