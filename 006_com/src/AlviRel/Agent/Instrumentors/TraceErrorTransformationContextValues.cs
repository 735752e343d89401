namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Context values the Trace Error transformation passes to its interceptor.
    /// </summary>
    internal enum TraceErrorTransformationContextValues
    {
        Instrument = 0
    }
}
