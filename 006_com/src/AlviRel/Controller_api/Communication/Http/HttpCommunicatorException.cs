/*
 * Exception raised by the HTTP helpers when an upload payload cannot be built or a response fails
 * to parse.
 */
using System;

namespace AlviRel.Controller_api.Communication.Http;

internal class HttpCommunicatorException : Exception
{
    public HttpCommunicatorException() {}
    public HttpCommunicatorException(string message) : base(message) {}
    public HttpCommunicatorException(string message, Exception innerException) : base(message, innerException) {}
}
