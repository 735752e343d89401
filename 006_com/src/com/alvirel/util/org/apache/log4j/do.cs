namespace com.alvirel.util.org.apache.log4j
{
    /// <summary>
    /// Obfuscated name of Level.
    /// </summary>
    public class @do : Level
    {
        protected @do(NLog.LogLevel nlogLevel) : base(nlogLevel)
        {
        }
    }
}
