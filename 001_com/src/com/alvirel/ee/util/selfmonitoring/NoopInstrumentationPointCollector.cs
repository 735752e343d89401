/*
 * Instrumentation point collector that ignores every class and method name passed in.
 */
namespace com.alvirel.ee.util.selfmonitoring
{
	public class NoopInstrumentationPointCollector : IInstrumentationPointCollector
	{
		public virtual void collectInstrumentationPoint(string className, string methodName)
		{
		}
	}
}
