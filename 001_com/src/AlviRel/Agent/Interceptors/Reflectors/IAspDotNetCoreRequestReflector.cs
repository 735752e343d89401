namespace AlviRel.Agent.Interceptors.Reflectors
{
    /// <summary>
    /// Reads an ASP.NET Core request: either the raw request object through marked getters or the
    /// dynamic reflector's wrapper, as AspDotNetCorePayloadFactory chooses.
    /// </summary>
    public interface IAspDotNetCoreRequestReflector : INetHttpRequestReflector
    {
    }
}
