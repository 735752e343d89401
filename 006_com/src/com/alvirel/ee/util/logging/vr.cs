namespace com.alvirel.ee.util.logging
{
    /// <summary>
    /// Obfuscated name of the agent logger; Logger derives from it.
    /// </summary>
    internal interface vr : ILogger
    {
    }
}
