/*
 * Sends a command to the coordinator process over a named pipe and returns the response body. The
 * pipe name is fixed at construction from environment variables, with separate rules for Azure web
 * apps and webjobs. Each request opens a new pipe, connects with retries, validates ownership
 * through the base class, writes the serialized command, then reads a fixed-size header with
 * status and body length followed by the body. Write and read each wait at most the given timeout,
 * and every failure ends in a null result rather than an exception.
 */
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Agent.Conf;
using AlviRel.Log;
using AlviRel.Shared.Communication.IPC;
using Google.Protobuf;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;

namespace AlviRel.Agent.Communication.IPC
{
    /// <summary>
    /// A named pipe client used to send stuff to the coordinator.
    /// Each response starts with a header that contains a status and body length fields.
    /// </summary>
    internal class NamedPipeClient : ANamedPipe
    {
        private const string coordinatorPidEnvVarName = "ALVIREL_NAMEDPIPE_POSTFIX";

        /// <summary>
        /// Same-user pipes are allowed only when the coordinator postfix variable is set.
        /// </summary>
        protected override bool AllowSameUserPipe => !string.IsNullOrEmpty(Environment.GetEnvironmentVariable(coordinatorPidEnvVarName));

        string pipeName;
        public NamedPipeClient(ILogger logger, bool validatePipeOwnership) : base(logger, validatePipeOwnership)
        {
            // Outside Azure the format gets an empty argument; in Azure, a set WEBJOBS_NAME fills
            // the format, otherwise the name is built from the site name and coordinator postfix.
            if (!SystemInformation.IsAzureWebApp())
            {
                pipeName = string.Format(PipeNameFormat, string.Empty);
            }
            else
            {
                var webjobsName = Environment.GetEnvironmentVariable("WEBJOBS_NAME");
                pipeName = string.IsNullOrEmpty(webjobsName) ? CalculateWebjobPipeName(logger) : string.Format(PipeNameFormat, webjobsName);
            }

            Log.Info($"named pipe = {pipeName}");
        }

        /// <summary>
        /// Returns an empty string, after a warning, when either the coordinator postfix or
        /// WEBSITE_IIS_SITE_NAME is unset.
        /// </summary>
        private string CalculateWebjobPipeName(ILogger logger)
        {
            var coordinatorPid = Environment.GetEnvironmentVariable(coordinatorPidEnvVarName);
            if (string.IsNullOrEmpty(coordinatorPid))
            {
                Log.Warn("Not able to find coordinator process id from environment variable");
                return string.Empty;
            }

            var websiteName = Environment.GetEnvironmentVariable("WEBSITE_IIS_SITE_NAME");
            if (string.IsNullOrEmpty(websiteName))
            {
                Log.Warn("Not able to find WEBSITE_IIS_SITE_NAME from environment variable");
                return string.Empty;
            }

            return string.Format(PipeNameFormatAzureApp, websiteName, coordinatorPid);
        }

        /// <summary>
        /// Tries up to 50 times, each attempt waiting up to timeout and then 100 ms; with a 1000 ms
        /// timeout the worst case is about 50 * 1.1 s = 55 s.
        /// </summary>
        private bool Connect(NamedPipeClientStream pipe, int timeout)
        {
            Exception lastEx = null;
            for (var numTries = 0; numTries < 50; numTries++)
            {
                try
                {
                    pipe.Connect(timeout);
                    break;
                }
                catch (Exception ex) when ((ex is TimeoutException || ex is IOException) && !pipe.IsConnected)
                {
                    //pipe has timed out, we will retry until we give up or until we succeed
                    lastEx = ex;
                    //we will wait wait a bit and try again
                    System.Threading.Thread.Sleep(100);
                    Log.Info(ex, $"Problem on pipe connection (trial {numTries + 1})");
                }
            }

            if (pipe.IsConnected)
            {
                // A connected pipe that fails the base class's ownership check counts as a failed
                // connection.
                if (!ValidatePipeOwnership(pipe))
                {
                    return false;
                }

                return true;
            }
            
            // Only timeout and IO errors are retried and kept here; other exceptions leave
            // Connect, and since it runs before SendRequest's try block, they reach SendRequest's
            // caller.
            Log.Error(lastEx, "Failed pipe connection");
            return false;
        }

        internal byte[] SendRequest(Command cmd, byte[] msg, int timeout)
        {
            Log.Trace($"Sending command: {cmd}");
            // A fresh pipe per request, disposed by the using block on every return path.
            using (var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous, TokenImpersonationLevel.Anonymous))
            {
                //our connection may time out either on connect, on write or on read

                if (!Connect(pipe, timeout))
                {
                    return null;
                }

                try
                {
                    //write everything
                    var msgToSend = SerializeRequest(cmd, msg);
                    // The asynchronous write with a wait handle is what lets the timeout bound the
                    // write.
                    var res = pipe.BeginWrite(msgToSend, 0, msgToSend.Length, null, null);
                    if (!res.AsyncWaitHandle.WaitOne(timeout, false))
                    {
                        Log.Warn("write timeout");
                        return null;
                    }
                    pipe.EndWrite(res);
                    pipe.Flush();
                    Log.Trace($"wrote {msgToSend.Length} bytes of request payload");

                    //read everything
                    CommandStatus status;
                    var response = DeserializeResponse(pipe, timeout, out status);
                    //errors at this level are serious errors that are take as errors in the pipe (rather than errors in the response that will be logged from up above in the stack)
                    if (status != CommandStatus.Ok || response == null)
                    {

                        return null;
                    }
                    Log.Trace($"read {response.Length} bytes of response payload");

                    //return the result
                    return response;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Rethrown before the general catch so a thread abort is not logged as a
                    // request problem.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Warn("problem sending request: " + ex);
                }
            }
            return null;
        }

        internal T SendRequest<T>(MessageParser<T> parser, Command cmd, byte[] msg, int timeout) where T : class, IMessage<T>
        {
            // Null from the raw call, or an exception while parsing, both give a null message.
            var response = SendRequest(cmd, msg, timeout);
            if (response != null)
            {
                try
                {
                    return AIpc.DeserializeObject(parser, response, Log);
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Warn("problem sending request: " + ex);

                }
            }
            return null;
        }

        protected byte[] DeserializeResponse(Stream strm, int timeout, out CommandStatus status)
        {
            byte[] responseBytes = null;
            // Stays ResponseFail unless the header parses; once it does, it holds the header's
            // status even if the body read then fails.
            status = CommandStatus.ResponseFail;
            try
            {
                var bytesBuff = new byte[ResponseHeaderSize];
                var requestResult = strm.BeginRead(bytesBuff, 0, bytesBuff.Length, null, null);
                if (!requestResult.AsyncWaitHandle.WaitOne(timeout, false))
                {
                    Log.Warn("read header timeout");
                    return null;
                }

                var readBytes = strm.EndRead(requestResult);
                // The header must arrive in a single read; a short read is treated as failure.
                if (bytesBuff.Length != readBytes)
                {
                    Log.Warn($"problem reading response header. size mismatch: {bytesBuff.Length} != {readBytes}");
                    return null;
                }
                Log.Trace($"read {readBytes} bytes of response header");

                var header = AIpc.DeserializeObject(ResponseHeader.Parser, bytesBuff, Log);
                status = (CommandStatus)header.Status;
                Log.Trace($"response status: {status}, size: {header.SizeOfMessage}");

                // A negative size matches neither branch, so the result stays null.
                if (header.SizeOfMessage == 0)
                {
                    //this is a special case where we don't really have a body, we just return an empty result
                    Log.Trace("constructing default message");
                    responseBytes = new byte[0];

                }
                else if (header.SizeOfMessage > 0)
                {
                    var responseBuff = new byte[header.SizeOfMessage];
                    // The pipe may deliver the body in pieces; they are read until it is complete.
                    int count = 1;
                    readBytes = 0;
                    while (readBytes < responseBuff.Length && count > 0)
                    {
                        // Each read fills from the current offset; for a 10-byte body read as 4
                        // then 6 bytes, offsets go 0 then 4 and readBytes ends at 10.
                        requestResult = strm.BeginRead(responseBuff, readBytes, responseBuff.Length - readBytes, null, null);
                        if (!requestResult.AsyncWaitHandle.WaitOne(timeout, false))
                        {
                            Log.Warn("read response timeout");
                            return null;
                        }
                        count = strm.EndRead(requestResult);
                        readBytes += count;
                    }
                    if (responseBuff.Length != readBytes)
                    {
                        Log.Warn($"problem reading response message. size mismatch: {responseBuff.Length} != {readBytes}");
                        return null;
                    }
                    Log.Trace($"read {readBytes} bytes of response message");

                    responseBytes = responseBuff;
                }

            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and give a null result, leaving status as set above.
                Log.Warn("problem reading response: " + ex);
            }
            return responseBytes;
        }
    }
}
