/*
 * Reports cloud instance ids. getCloudInstanceIdSafe returns a new empty list on every call, so
 * callers get an empty result rather than null.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.util.spi;
using AlviRel.Common.Translation;
using AlviRel.Log;

namespace com.alvirel.ee.agent.cloud
{
    using ILogger = AlviRel.Log.ILogger;

    public class CloudInstanceIdGetter
    {
        [JavaNotImplemented]
        internal CloudInstanceIdGetter()
        {
        }

        [JavaNotImplemented]
        internal IList<string> getCloudInstanceIdSafe()
        {
            return new List<string>();
        }
    }
}
