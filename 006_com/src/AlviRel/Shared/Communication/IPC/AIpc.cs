/*
 * Frames IPC messages as a protobuf header followed by an optional protobuf body, for both
 * requests and responses. The constructor measures header lengths once by serializing default
 * headers. GetRequestMessage reads exactly that many bytes, parses the header, then reads the body
 * length it names. SerializeRequest and SerializeResponse build the header from the body length
 * and join the two through GeneratePayload. The static serialize and deserialize wrappers log
 * failures and return null or the default value, but let thread aborts through.
 */
using System;
using System.IO;
using System.Threading;
using Google.Protobuf;
using Google.Protobuf.Collections;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Log;

namespace AlviRel.Shared.Communication.IPC
{
    internal abstract class AIpc
    {
        public delegate byte[] CommandHandlerDelgate(Command cmd, byte[] msg);

        protected readonly ILogger Log;
        /// <summary>
        /// Exactly this many bytes are read as the request header, so reading relies on every
        /// request header serializing to the same length as a default one.
        /// </summary>
        protected readonly int RequestHeaderSize;
        protected readonly int ResponseHeaderSize;
        protected AIpc(ILogger logger)
        {
            Log = logger;
            RequestHeaderSize = SerializeObject(new RequestHeader(), this.Log).Length;
            ResponseHeaderSize = SerializeObject(new ResponseHeader(), this.Log).Length;
        }

        protected byte[] SerializeRequest(Command cmd, byte[] msg)
        {
            // SizeOfMessage tells the reader how many body bytes follow; msg must be non-null here
            // because its Length is read, unlike in GeneratePayload.
            var header = SerializeObject(new RequestHeader { Cmd = (int) cmd, SizeOfMessage = msg.Length }, Log);
            return GeneratePayload(header, msg);
        }

        /// <summary>
        /// Returns null on every failure and also when the header announces a zero-length body.
        /// Callers must check cmd to tell an empty request from a broken one; cmd stays Unknown
        /// until a header has been parsed.
        /// </summary>
        protected byte[] GetRequestMessage(Stream strm, out Command cmd)
        {
            cmd = Command.Unknown;
            byte[] msg = null;
            try
            {
                var headerBuf = new byte[RequestHeaderSize];
                var n = strm.Read(headerBuf, 0, headerBuf.Length);
                if (headerBuf.Length != n)
                {
                    Log.Warn($"problem reading request header. size mismatch: {headerBuf.Length} != {n}");
                    return null;
                }
                Log.Trace($"read {n} bytes of request header");

                // If parsing fails this is null, so the next line throws; the general catch below
                // logs it and null is returned.
                var reqHeader = DeserializeObject(RequestHeader.Parser, headerBuf, Log);
                cmd = (Command) reqHeader.Cmd;
                Log.Trace($"request cmd: {cmd}, size: {reqHeader.SizeOfMessage}");
                if (reqHeader.SizeOfMessage < 0)
                {
                    Log.Warn($"problem reading request message. invalid size: {reqHeader.SizeOfMessage}");
                    return null;
                }
                if (reqHeader.SizeOfMessage != 0)
                {
                    msg = ReadMessage(strm, reqHeader.SizeOfMessage, out n);
                    if (msg == null)
                    {
                        Log.Warn($"problem reading request message. size mismatch: {reqHeader.SizeOfMessage} != {n}");
                        return null;
                    }
                }
                Log.Trace($"read {n} bytes of request message");
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Warn("problem reading response" + e);
            }

            return msg;
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked, taking at most 81920 per
        /// read: for size 200000 that could be 81920, 81920, then 36160. A zero-byte read means the
        /// stream ended early; null is returned with read holding the count so far for the caller's
        /// log.
        /// </summary>
        private static byte[] ReadMessage(Stream strm, int size, out int read)
        {
            read = 0;
            using (var ms = new MemoryStream())
            {
                var buf = new byte[Math.Min(size, 81920)];
                while (read < size)
                {
                    var count = strm.Read(buf, 0, Math.Min(buf.Length, size - read));
                    if (count <= 0)
                    {
                        return null;
                    }
                    ms.Write(buf, 0, count);
                    read += count;
                }
                return ms.ToArray();
            }
        }

        public byte[] SerializeResponse(CommandStatus status, IMessage msg)
        {
            // -1 marks a missing body, both when msg is null and when it fails to serialize; the
            // header then stands alone in the payload.
            var respHeader = new ResponseHeader
            {
                Status = (int) status,
                SizeOfMessage = -1
            };

            byte[] respBytes = null;
            if (msg != null)
            {
                respBytes = SerializeObject(msg, Log);
                if (respBytes != null)
                {
                    respHeader.SizeOfMessage = respBytes.Length;
                }
            }
            var headerBytes = SerializeObject(respHeader, Log);

            return GeneratePayload(headerBytes, respBytes);
        }
        
        /// <summary>
        /// Header then body in one array: a 10-byte header and a 5-byte body give 15 bytes, with
        /// the body at offset 10. A null body yields just the header.
        /// </summary>
        private byte[] GeneratePayload(byte[] header, byte[] msg)
        {
            var size = header.Length;
            if (msg != null) size += msg.Length;
            var payload = new byte[size];
            
            Buffer.BlockCopy(header, 0, payload, 0, header.Length);
            if (msg != null)
            {
                Buffer.BlockCopy(msg, 0, payload, header.Length, msg.Length);
            }

            return payload;
        }

        public static byte[] SerializeObject(IMessage obj, ILogger logger)
        {
            byte[] result = null;

            try
            {
                result = obj.ToByteArray();
            }
            catch (ThreadAbortException)
            {
                // Thread aborts pass through unlogged; any other failure is logged and null is
                // returned.
                throw;
            }
            catch (Exception e)
            {
                logger.Warn("problem serialzing object: " + e);
            }
            return result;
        }

        /// <summary>
        /// Returns default(T), which is null for generated message classes, when parsing fails.
        /// </summary>
        public static T DeserializeObject<T>(MessageParser<T> parser, byte[] serialized, ILogger logger) where T: IMessage<T>
        {
            var result = default(T);
            try
            {
                using (var ms = new MemoryStream(serialized))
                {
                    result = parser.ParseFrom(ms);
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                logger.Warn("problem deserializing object: " + e);
            }

            return result;
        }

    }
}
