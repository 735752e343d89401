namespace AlviRel.Utils.Wrappers
{
    /// <summary>
    /// Obfuscated name of MemoryUsage.
    /// </summary>
    public class bn : MemoryUsage
    {
    }
}
