/*
 * An IOException that also carries a pause interval in milliseconds, fixed at construction and
 * read back through its getter.
 */
namespace com.alvirel.ee.service.analytics.writer
{

	public class SinkWriterException : System.IO.IOException
	{

		private readonly long pauseIntervalMillis;

		public SinkWriterException(string message, long pauseIntervalMillis) : base(message)
		{
			this.pauseIntervalMillis = pauseIntervalMillis;
		}

		public virtual long getPauseIntervalMillis()
		{
			return pauseIntervalMillis;
		}
	}

}
