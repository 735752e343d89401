using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request.spi
{

    /// <summary>
    /// A request to upload one file to the controller.
    /// </summary>
    public interface IFileUploadRequest
    {
        /// <summary>
        /// Only one file is described per request; send it with sendRequest.
        /// </summary>
        void addFile(File file);

        /// <summary>
        /// sends the request to the controller.
        /// </summary>
        /// <returns> the server's response. </returns>
        IHttpExecutionResponse sendRequest();
    }

}
