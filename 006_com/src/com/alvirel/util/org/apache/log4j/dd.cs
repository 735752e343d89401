namespace com.alvirel.util.org.apache.log4j
{
    /// <summary>
    /// Obfuscated name of Logger; rr is getLogger.
    /// </summary>
    public class dd : Logger
    {
        public dd(NLog.Logger nlog) : base(nlog)
        {
        }

        public static dd rr(string name)
        {
            return new dd(NLog.LogManager.GetLogger(name));
        }
    }
}
