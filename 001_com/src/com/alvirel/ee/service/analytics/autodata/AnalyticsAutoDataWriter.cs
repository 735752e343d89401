/*
 * Provides the analytics auto-data writer type, whose constructor, start and stop all have empty
 * bodies marked JavaNotImplemented, so it writes nothing.
 */
using AlviRel.Common.Translation;

namespace com.alvirel.ee.service.analytics.autodata {
public class AnalyticsAutoDataWriter : IAnalyticsAutoDataWriter
{
  [JavaNotImplemented]
  public AnalyticsAutoDataWriter(com.alvirel.ee.service.analytics.writer.WriterParameters writerParameters, com.alvirel.ee.service.analytics.writer.SinkParameters sinkParameters)
  {
  }

  [JavaNotImplemented]
  public void start()
  {
  }

  [JavaNotImplemented]
  public void stop()
  {
  }
}
}
