namespace com.alvirel.ee.util.httpclient
{
    /// <summary>
    /// The proxy the agent reaches the controller through, and its credentials when the proxy asks
    /// for them (null otherwise).
    /// </summary>
    public class HttpProxyCredential
    {
        private readonly string proxyHost;
        private readonly int proxyPort;
        private readonly string proxyUserName;
        private readonly string proxyPassword;

        public HttpProxyCredential(string proxyHost, int proxyPort, string proxyUserName, string proxyPassword)
        {
            this.proxyHost = proxyHost;
            this.proxyPort = proxyPort;
            this.proxyUserName = proxyUserName;
            this.proxyPassword = proxyPassword;
        }

        public virtual string getProxyHost()
        {
            return proxyHost;
        }

        public virtual int getProxyPort()
        {
            return proxyPort;
        }

        public virtual string getProxyUserName()
        {
            return proxyUserName;
        }

        public virtual string getProxyPassword()
        {
            return proxyPassword;
        }
    }
}
