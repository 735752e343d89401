/*
 * Specializes the REST communicator so that the response to each request is ignored; building and
 * sending requests are left to the base class, which receives the controller configuration.
 */
using System.IO;
using System.Xml.Serialization;
using con = com.alvirel.ee.controller.api.dto;
using AlviRel.Shared.Communication;
using AlviRel.Agent.Conf;
using AlviRel.Shared.Communication.protobuf;
using AlviRel.Utils.Wrappers;

namespace AlviRel.Agent.Communication
{
    public class RESTFileUploadCommunicator : RestCommunicator
    {
        /// <summary>
        /// This no-op override means the response stream is neither read nor closed by this method.
        /// </summary>
        public override void ProcessResponse(Stream resp)
        {
            //No response needed
        }

        public RESTFileUploadCommunicator(ControllerConfiguration controller) : base(controller)
        {
        }
    }
}
