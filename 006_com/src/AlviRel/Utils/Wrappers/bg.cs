namespace AlviRel.Utils.Wrappers
{
    /// <summary>
    /// Obfuscated name of Instrumentation.
    /// </summary>
    public class bg : Instrumentation
    {
    }
}
