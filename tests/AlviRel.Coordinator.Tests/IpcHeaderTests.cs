/*
 * Checks that the IPC framing's request and response headers are always 10 bytes, and that a
 * request frame reads back its command and protobuf body.
 */
using Google.Protobuf;
using System.IO;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Log;
using AlviRel.Shared.Communication.IPC;
using Xunit;

namespace AlviRel.Coordinator.Tests
{
    public class IpcHeaderTests
    {
        /// <summary>
        /// Subclass that only exposes AIpc's protected header sizes and its request serialize and
        /// read methods.
        /// </summary>
        private class Endpoint : AIpc
        {
            public Endpoint() : base(new NullLogger())
            {
            }

            public int RequestSize => RequestHeaderSize;
            public int ResponseSize => ResponseHeaderSize;
            public byte[] Request(Command cmd, byte[] msg) => SerializeRequest(cmd, msg);
            public byte[] Read(Stream strm, out Command cmd) => GetRequestMessage(strm, out cmd);
        }

        [Fact]
        public void HeadersAreTenBytesWhateverTheyHold()
        {
            var ipc = new Endpoint();

            Assert.Equal(10, ipc.RequestSize);
            Assert.Equal(10, ipc.ResponseSize);
            // Even an error status with a negative size encodes to ten bytes, so the header length
            // does not depend on field values.
            Assert.Equal(10, new ResponseHeader { Status = (int) CommandStatus.Err, SizeOfMessage = -1 }.ToByteArray().Length);
            // With a null message the response is the header alone, and its size field is -1.
            byte[] response = ipc.SerializeResponse(CommandStatus.Ok, null);
            Assert.Equal(10, response.Length);
            Assert.Equal(-1, ResponseHeader.Parser.ParseFrom(response).SizeOfMessage);
        }

        [Fact]
        public void RequestFrameReadsBackCommandAndBody()
        {
            var ipc = new Endpoint();
            var args = new RegisterNodeArgs { ProcessId = 4711, NodeId = 99, MarkHistorical = true };
            byte[] frame = ipc.Request(Command.RegisterNode, args.ToByteArray());

            byte[] body = ipc.Read(new MemoryStream(frame), out Command cmd);

            Assert.Equal(Command.RegisterNode, cmd);
            Assert.Equal(args, RegisterNodeArgs.Parser.ParseFrom(body));

            // An empty body still carries its command through the frame.
            ipc.Read(new MemoryStream(ipc.Request(Command.GetProfilerConfigLastupdate, new byte[0])), out cmd);
            Assert.Equal(Command.GetProfilerConfigLastupdate, cmd);
        }
    }
}
