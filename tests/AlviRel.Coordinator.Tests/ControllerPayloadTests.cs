/*
 * Sends a protobuf list of unresolved backend calls and a long machine id through ProtobufPayload
 * into a byte stream, reads both back into a fresh payload, and checks that the list compares
 * equal, the long survives, and the nested name/value pair still shows in the list's text form.
 */
using System.IO;
using AlviRel.Utils.Communication;
using Com.Ralbevel.Ee.Dto.Pb;
using Xunit;

namespace AlviRel.Coordinator.Tests
{
    public class ControllerPayloadTests
    {
        [Fact]
        public void DtoInPayloadSurvivesTheWireAndItsDescriptorLinks()
        {
            var info = new UnresolvedBackendCallInfo
            {
                Parent = new APersistentObject { Id = 42, Version = 3 },
                ResolutionInfo = new Alvirel.Pb.Agent.UnRegisteredBackendIdentifier { ExitPointType = "HTTP", ExitPointSubtype = "WCF" },
                ApplicationId = 7,
                DisplayName = "backend"
            };
            // Properties is a repeated field, so it is filled with Add after the initializer
            // rather than assigned inside it.
            info.ResolutionInfo.Properties.Add(new Alvirel.Pb.Common.NameValuePair { Name = "HOST", Value = "db1" });
            var list = new UnresolvedBackendCallInfoList();
            list.UnresolvedbackendcallinfoList.Add(info);

            var sent = new ProtobufPayload();
            sent.AddEntry("unregistered-backends", ProtobufPayload.Convert(list));
            sent.AddEntry("machine-id", 1234L);
            var wire = new MemoryStream();
            sent.Serialize(wire);

            var received = new ProtobufPayload();
            // Reading from a new stream over the written bytes keeps the reading side independent
            // of the writer stream's position.
            received.Deserialize(new MemoryStream(wire.ToArray()));
            var back = ProtobufPayload.Convert(UnresolvedBackendCallInfoList.Parser, received.GetFirstValueByKey("unregistered-backends"));

            Assert.Equal(list, back);
            Assert.Equal(1234L, received.GetFirstValueByKeyLong("machine-id"));
            // The text form walks the descriptors of DTOProtocolBuffers, DtoBase, BackendIdentity and Common together.
            Assert.Contains("\"HOST\"", back.ToString());
        }
    }
}
