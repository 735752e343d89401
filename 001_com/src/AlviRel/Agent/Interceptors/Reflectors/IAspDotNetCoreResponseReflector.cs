using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    /// <summary>
    /// Writes cookies and headers on an ASP.NET Core response through reflection.
    /// </summary>
    public interface IAspDotNetCoreResponseReflector : IHttpResponseReflector
    {
    }
}
