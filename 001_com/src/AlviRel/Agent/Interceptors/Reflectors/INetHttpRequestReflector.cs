/*
 * Extends IHttpRequestReflector with getters for a request's raw URL, path, content type and
 * referrer, each taking the request as a Marker<IHttpRequest>.
 */
using AlviRel.Common;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TypeUtils;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using AlviRel.Agent.Interceptors.AspDotNetCore;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    public interface INetHttpRequestReflector : IHttpRequestReflector
    {
        string GetRawUrl(Marker<IHttpRequest> request);

        string GetPath(Marker<IHttpRequest> request);

        string GetContentType(Marker<IHttpRequest> request);

        string GetUrlReferrer(Marker<IHttpRequest> request);
    }
}
