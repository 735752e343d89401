/*
 * Extension methods that turn file uploads, protobuf payloads, strings and Google.Protobuf
 * messages into request bodies for HttpCommunicator.Send, and turn the response stream back into
 * objects. Each method first builds its request bytes, then passes a callback that parses the
 * response into a captured local, which it returns after Send completes. All of them use the short
 * Send overload, which invokes the callback only on 200 OK. On any other status the result keeps
 * its initial value. Both DeployerSend overloads first check a static error counter and return
 * null without sending while it is above zero.
 */
using System;
using System.IO;
using System.Text;

using Google.Protobuf;

using AlviRel.Utils.Communication;

using AlviRel.Log;

using AlviRel.Utils.Logger;

namespace AlviRel.Controller_api.Communication.Http;

internal static class HttpCommunicatorExtensions
{
    private const string Post = "POST";
    private const string Get = "GET";

    private static readonly LazyLogger Log =
        new LazyLogger(DotNetLogContext.REST + nameof(HttpCommunicatorExtensions));

    public static void SendFile(this HttpCommunicator communicator, string filePath, Uri uri, int timeout)
    {
        byte[] data;
        Log.Debug($"Sending file: {filePath}");
        // The boundary comes from the current tick count in hex; for example, ticks of 255 give 27
        // dashes followed by "ff". The boundary must not occur inside the file bytes.
        var boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");

        var contentType = "multipart/form-data; boundary=" + boundary;
        try
        {
            using (var memoryStream = new MemoryStream())
            {
                // Opening delimiter; the leading CRLF comes before the first part.
                var b = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

                memoryStream.Write(b, 0, b.Length);

                // The form field name is fixed, and only the file name, without its directories,
                // is sent.
                string formDataHeaderTemplate = "Content-Disposition: form-data; name=\"ZippedLogFile\"; filename=\"" + 
                                                Path.GetFileName(filePath) + "\"\r\nContent-Type: application/octet-stream\r\n\r\n";

                byte[] formData = Encoding.UTF8.GetBytes(formDataHeaderTemplate);
                memoryStream.Write(formData, 0, formData.Length);

                // The whole file is copied into memory in 4096-byte chunks, so the payload holds
                // the full file plus headers and delimiters.
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    var buffer = new byte[4096];
                    int bytesRead;
                    while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        memoryStream.Write(buffer, 0, bytesRead);
                    }
                }

                // The closing delimiter ends with "--", which marks the last part of the multipart
                // body.
                b = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                memoryStream.Write(b, 0, b.Length);
                data = memoryStream.ToArray();
            }
        }
        catch (Exception e)
        {
            // Any failure while reading the file or building the body, such as a missing file, is
            // wrapped together with the path.
            throw new HttpCommunicatorException("Failed to prepare payload for file to upload [" + filePath + "]", e);
        }

        // The callback ignores the body, so the caller sees only whatever the communicator's own
        // status handling does.
        communicator.Send(data, uri, Post,
                          contentType,
                          // body of answer is ignored
                          stream => { return; }, timeout);
    }

    public static ProtobufPayload Send(this HttpCommunicator communicator, ProtobufPayload payload, Uri uri)
    {
        Log.Debug($"Sending payload: {payload.ToDisplayString()}");
        // The payload is serialized into a memory stream and then copied out. The Seek back to the
        // start is needed, because reading from the end position would fill nothing.
        var requestStream = new MemoryStream();
        payload.Serialize(requestStream);
        byte[] data = new byte[requestStream.Length];
        requestStream.Seek(0, SeekOrigin.Begin);
        requestStream.Read(data, 0, data.Length);
        // Created before Send, so a non-OK response returns this empty payload rather than null.
        var response = new ProtobufPayload();
        communicator.Send(data, uri, Post, null, stream =>
                                                 {
                                                     try
                                                     {
                                                         response.Deserialize(stream);
                                                     }
                                                     catch (InvalidProtocolBufferException e)
                                                     {
                                                         // The parse failure is rethrown from inside the
                                                         // callback as HttpCommunicatorException, with the
                                                         // protobuf error as its inner exception.
                                                         throw new HttpCommunicatorException("Response stream is corrupted or unexpected response received",
                                                                                             e);
                                                     }
                                                 });
        Log.Debug($"Received response: {response.ToDisplayString()}");
        return response;
    }

    public static string Send(this HttpCommunicator communicator, string data, Uri uri)
    {
        Log.Debug($"Sending payload: {data}");
        var binaryData = Encoding.UTF8.GetBytes(data);
        // Stays null when the status is not OK, because the callback never runs.
        string response = null;
        communicator.Send(binaryData, uri, Post, null, stream =>
                                                       {
                                                           // The body is always decoded as UTF-8, whatever
                                                           // charset the response declares.
                                                           var streamReader = new StreamReader(stream, Encoding.UTF8);
                                                           response = streamReader.ReadToEnd();
                                                       });
        Log.Debug($"Received response: {response}");
        return response;
    }


    public static T DeployerSend<T>(this HttpCommunicator communicator, Uri uri) where T : class, IMessage<T>, new()
    {
        // While the shared base error count is above zero, no request is made and null is
        // returned, so callers must handle null.
        if (com.alvirel.ee.rest.controller.request.AControllerRequest.GetBaseErrorCount() > 0)
        {
            Log.Debug($"Connection back off limitation in effect: {uri}");

            return null; 
        }

        T response = null;
        communicator.Send(null, uri, Get, null, stream =>
                                                {
                                                    try
                                                    {
                                                        // A new parser is built on each call. It creates T
                                                        // through the parameterless constructor that the
                                                        // new() constraint guarantees.
                                                        var parser = new MessageParser<T>(() => new T());
                                                        response = parser.ParseFrom(stream);
                                                    }
                                                    catch (InvalidProtocolBufferException e)
                                                    {
                                                        throw new HttpCommunicatorException("Response stream is corrupted or unexpected response received",
                                                                                            e);
                                                    }

                                                });
        // Null when the status was not OK, because the callback then never assigned it.
        return response;
    }

    public static T DeployerSend<T>(this HttpCommunicator communicator, Uri uri, IMessage requestMessage)
        where T : class, IMessage<T>, new()
    {
        if (com.alvirel.ee.rest.controller.request.AControllerRequest.GetBaseErrorCount() > 0)
        {
            Log.Debug($"Connection back off limitation in effect: {uri}");

            return null;
        }
        // A null requestMessage gives a null body, which is still sent as a POST.
        byte[] data = requestMessage?.ToByteArray();
        T response = null;
        // Unlike the GET overload, this one POSTs with the content type application/x-protobuf.
        communicator.Send(data, uri, Post, "application/x-protobuf", stream =>
                                                {
                                                    try
                                                    {
                                                        var parser = new MessageParser<T>(() => new T());
                                                        response = parser.ParseFrom(stream);
                                                    }
                                                    catch (InvalidProtocolBufferException e)
                                                    {
                                                        throw new HttpCommunicatorException("Response stream is corrupted or unexpected response received",
                                                                                            e);
                                                    }
                                                });
        return response;
    }
}
