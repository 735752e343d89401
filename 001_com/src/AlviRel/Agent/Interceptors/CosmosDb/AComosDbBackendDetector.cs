/*
 * Turns an intercepted Cosmos DB call into backend info of type CUSTOM and subtype "Cosmos DB",
 * identified by host and port. Detect asks the subclass for a Uri through ExtractUri and then
 * reads the host and port from it. If either read throws, the code logs a warning and leaves that
 * value null. BackendInfo stores the pair, builds a display name from them, and writes them into
 * the identifying-property dictionary.
 */
using System;
using System.Collections.Generic;
using AlviRel.Common.Detection;

namespace AlviRel.Agent.Interceptors.CosmosDb
{
    public abstract class AComosDbBackendDetector : IBackendDetector
    {
        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger(nameof(AComosDbBackendDetector));

        public string TypeName => "CUSTOM";

        public string SubTypeName => "Cosmos DB";

        public IBackendInfo Detect(IMethodContext methodContext)
        {
            return ExtractHostPortAndCreateBackend(ExtractUri(methodContext));
        }

        /// <summary>
        /// Subclasses may return null. The host and port reads then throw, and both values end up
        /// null.
        /// </summary>
        public abstract Uri ExtractUri(IMethodContext methodContext);

        private BackendInfo ExtractHostPortAndCreateBackend(Uri address)
        {
            // Both values start null so that a failed read still produces a BackendInfo. With a
            // null Uri, the display name becomes "." because concatenating null strings yields
            // empty text.
            string host = null;
            string port = null;

            try
            {
                host = address.Host;
            }
            catch (Exception e)
            {
                Log.Warn($"Exception thrown when extracting host name from URI [{address}] : {e}");
            }

            try
            {
                port = address.Port.ToString();
            }
            catch (Exception e)
            {
                Log.Warn($"Exception thrown when extracting port number from URI [{address}] : {e}");
            }

            return new BackendInfo(host, port);
        }

        protected class BackendInfo : IBackendInfo
        {
            private readonly string _hostName;
            private readonly string _port;

            public BackendInfo(string host, string port)
            {
                _hostName = host;
                _port = port;

                // For example, host "myhost" and port 443 give the display name "myhost.443".
                DisplayName = _hostName + "." + _port;
            }

            public string DisplayName { get; }

            public void AddIdentifyingProperties(IDictionary<BackendIdentifyingProperty, string> properties)
            {
                // The indexer overwrites any host or port already in the dictionary instead of
                // throwing on a duplicate key.
                properties[BackendIdentifyingProperty.Host] = _hostName;
                properties[BackendIdentifyingProperty.Port] = _port;
            }
        }
    }
}
