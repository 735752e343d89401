/*
 * Plugs the .NET writer into the shared analytics service by overriding the factory that builds a
 * WriterMaster from writer and sink parameters.
 */
using com.alvirel.ee.service.analytics;
using com.alvirel.ee.service.analytics.writer;

namespace AlviRel.Agent.Analytics
{
    public class DotNetAnalytics : com.alvirel.ee.service.analytics.Analytics
    {
        protected internal override WriterMaster getWriterMaster(WriterParameters writerParameters, SinkParameters sinkParameters)
        {
            return new DotNetWriteMaster(writerParameters, sinkParameters);
        }
    }
}
