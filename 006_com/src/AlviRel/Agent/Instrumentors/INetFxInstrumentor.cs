namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Marks an instrumentor whose instrumentation is handed only to .NET Framework CLRs.
    /// </summary>
    internal interface INetFxInstrumentor
    {
    }
}
