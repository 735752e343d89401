namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Where an interceptor's hook runs relative to the others on the same method; the value is
    /// handed to the profiler as the method match's context id. Synchronous (0) is the default.
    /// </summary>
    internal enum ControlFlowChoice
    {
        Synchronous = 0,
        First = 1,
        Last = 2,
    }
}
