namespace com.alvirel.ee.util.logging
{
    /// <summary>
    /// Obfuscated name of the agent logger; Logger derives from it.
    /// </summary>
    public interface vr : ILogger
    {
    }
}
