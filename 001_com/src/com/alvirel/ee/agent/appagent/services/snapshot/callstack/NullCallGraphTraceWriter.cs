/*
 * Supplies a do-nothing ICallGraphTraceWriter, so snapshot code can call trace methods without
 * checking whether a writer exists. Every print, flush and cleanup method ignores its arguments
 * and returns at once.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	using CallGraph = com.alvirel.ee.controller.api.dto.transactionmonitor.CallGraph;

	public class NullCallGraphTraceWriter : ICallGraphTraceWriter
	{
	  /// <summary>
	  /// One shared instance is enough because the class has no fields, so callers can use
	  /// NULL_WRITER instead of allocating a new writer.
	  /// </summary>
	  public static readonly ICallGraphTraceWriter NULL_WRITER = new NullCallGraphTraceWriter();

	  /// <summary>
	  /// Every method is virtual, so a subclass can override only the trace calls it needs and keep
	  /// no-ops for the rest.
	  /// </summary>
	  public virtual void printCallStackSample(string message, CallStackSample stackSample)
	  {
	  }

	  public virtual void printCallGraph(CallGraph callGraph, Snapshot.CpuTimeCapture? cpuTimeCapture)
	  {

	  }

	  public virtual void printStackTrace(System.Exception throwable)
	  {

	  }

	  public virtual void printMessage(string message)
	  {

	  }

	  public virtual void flush()
	  {

	  }

	  public virtual void cleanup()
	  {
	  }

	  public virtual void printRootElement(StackTraceElement element, int index)
	  {
	  }

	  public virtual void printDivergencePoint(int divergencePoint, int nonDivergenceDepth)
	  {
	  }

	  public virtual void printValue(string name, object value)
	  {
	  }

	  public virtual void printStatus(string name, bool status)
	  {
	  }

	  public virtual void printCallElementChildAdded(CallElement parent, CallElement child)
	  {
	  }

	  public virtual void printCallElementExitCallAdded(CallElement callElement, SnapshotExitCall exitCall)
	  {
	  }

	}
}
