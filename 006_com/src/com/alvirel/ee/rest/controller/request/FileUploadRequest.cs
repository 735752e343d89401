/*
 * Builds the upload path and query once, at construction, then sends whichever file addFile stored
 * last. sendRequest never throws: any failure is logged and returned as an error response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;
using File = AlviRel.Utils.Wrappers.File;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request
{
    /// <summary>
    /// Posts one file as the multipart field ZippedLogFile (HttpCommunicator.SendFile) to
    /// controller/instance/{machineId}/fileupload, the parameters in the query string.
    /// </summary>
    public class FileUploadRequest : AControllerRequest, IFileUploadRequest
    {
        private readonly string _path;
        private File _file;

        public FileUploadRequest(ILogger logger, HttpCommunicator controller, string machineId, IList<NameValuePair> paramsList)
            : base(controller, machineId, null, logger)
        {
            // Each name and value is escaped with Uri.EscapeDataString, and a null value becomes
            // empty. For example, name a with value "x y" gives "?a=x%20y".
            _path = "/controller/instance/" + machineId + "/fileupload"
                + (paramsList == null || paramsList.Count == 0 ? string.Empty
                    : "?" + string.Join("&", paramsList.Select(p => Uri.EscapeDataString(p.getName()) + "=" + Uri.EscapeDataString(p.getValue() ?? string.Empty))));
        }

        /// <summary>
        /// Replaces any earlier file; a request carries one file only.
        /// </summary>
        public void addFile(File file)
        {
            _file = file;
        }

        public IHttpExecutionResponse sendRequest()
        {
            try
            {
                // If addFile was never called, the null dereference is thrown inside the try and
                // ends as a failure response.
                ControllerCommunicator.SendFile(_file.getAbsolutePath(), new Uri(_path, UriKind.Relative), 60000);
                // On success the response has no body and status OK.
                return new HttpExecutionResponse((string)null, HttpStatusCode.OK);
            }
            catch (Exception e)
            {
                Log.Warn(e, $"Failed to upload {_file}");
                return new HttpExecutionResponse(e);
            }
        }
    }
}
