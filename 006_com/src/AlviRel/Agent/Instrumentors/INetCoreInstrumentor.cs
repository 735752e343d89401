namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Marks an instrumentor whose instrumentation is handed only to .NET Core CLRs.
    /// </summary>
    internal interface INetCoreInstrumentor
    {
    }
}
