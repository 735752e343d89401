/*
 * Writes a readable trace of how a call graph is built for one transaction snapshot to a
 * PrintWriter that the caller supplies. The constructor writes a header that names the transaction
 * and the snapshot. Each print method then adds lines as events occur. printCallGraph walks the
 * graph from its root, indenting one tab per depth level. flush sends buffered text to the writer,
 * while cleanup flushes the writer and then closes it.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	using System;
	using CallElement = com.alvirel.ee.controller.api.dto.transactionmonitor.CallElement;
	using CallGraph = com.alvirel.ee.controller.api.dto.transactionmonitor.CallGraph;
	using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;
	using ExceptionOperations = com.alvirel.ee.util.exceptionop.ExceptionOperations;
	using PrintWriter = AlviRel.Utils.Wrappers.PrintWriter;
	using StackTraceElement = AlviRel.Utils.Wrappers.StackTraceElement;

	internal class CallGraphTraceWriter : ICallGraphTraceWriter
	{
		/// <summary>
		/// This is the only state. Every method writes to this same writer, which this class
		/// receives rather than creates but closes in cleanup.
		/// </summary>
		private PrintWriter traceWriter;

		internal CallGraphTraceWriter(PrintWriter traceWriter, string btName, string snapshotGUID)
		{
			this.traceWriter = traceWriter;
			// The header is written during construction, so it comes before any other output for
			// this snapshot.
			traceWriter.println("########################################################################");
			traceWriter.println("########################################################################");
			traceWriter.println("Call Graph Trace For Transaction [" + btName + "] snapshot[" + snapshotGUID + "]");
			traceWriter.println("########################################################################");
			traceWriter.println("########################################################################");
		}

		public virtual void printCallStackSample(string message, CallStackSample stackSample)
		{
			// Each sample starts with the caller's message and the sample's timestamp. The sample
			// then writes its own block/wait line and its stack frames.
			traceWriter.println(message + " [" + stackSample.getTimestampInMilliSecs() + "] :");
			stackSample.trace(traceWriter);
		}

		public virtual void flush()
		{
			traceWriter.flush();
		}

		public virtual void cleanup()
		{
			// Flushing before closing sends any buffered text out before the writer is released.
			traceWriter.flush();
			traceWriter.close();
		}

		public virtual void printMessage(string message)
		{
			traceWriter.println(message);
		}

		public virtual void printStackTrace(Exception throwable)
		{
			ExceptionOperations.printStackTrace(throwable, traceWriter);
		}

		public virtual void printRootElement(StackTraceElement element, int index)
		{
			traceWriter.println("Root element is " + element);
			traceWriter.println("Root index is " + index);
		}

		public virtual void printDivergencePoint(int divergencePoint, int nonDivergenceDepth)
		{
			// The printed labels differ from the parameter names: divergencePoint appears as the
			// call stack divergence point, and nonDivergenceDepth appears as the call graph
			// divergence depth.
			traceWriter.println("callStackDivergencePoint = " + divergencePoint + ", callGraphDivergenceDepth = " + nonDivergenceDepth);
		}

		public virtual void printValue(string name, object value)
		{
			traceWriter.println(name + " " + value);
		}

		public virtual void printStatus(string name, bool status)
		{
			traceWriter.println(name + " " + status);
		}

		public virtual void printCallElementChildAdded(CallElement parent, CallElement child)
		{
			traceWriter.println("Created entry for new node " + child + " under parent node " + parent);
		}

		public virtual void printCallElementExitCallAdded(CallElement callElement, SnapshotExitCall exitCall)
		{
			traceWriter.println("Added exit call to node " + callElement + " : " + exitCall);
		}

		public virtual void printCallGraph(CallGraph callGraph, Snapshot.CpuTimeCapture? cpuTimeCapture)
		{
			traceWriter.println("Current CallGraph:");
			// Printing starts at depth 0 with the root. Deeper levels come from printCallElement
			// recursing into child elements.
			printCallElement(callGraph.getRoot(), 0, cpuTimeCapture);
		}

		internal virtual void printCallElement(CallElement element, int indent, Snapshot.CpuTimeCapture? cpuTimeCapture)
		{
			// Writes one line per element: the tab indent, the depth in brackets, class:method,
			// and then the elapsed milliseconds if the element is closed or OPEN if not.
			// BLOCK_WAIT and BLOCK_WAIT_CPU also add block and wait times, and only BLOCK_WAIT_CPU
			// adds cpu time. A null capture matches neither, so only the timing appears. For
			// example, a closed 15 ms element at depth 2 under BLOCK_WAIT prints as two tabs, then
			// "[2]Cls:m:15 ms block [..] wait [..]".
			traceWriter.println(getIndent(indent) + "[" + indent + "]" + element.getClassName() + ":" + element.getMethodName() + ":" + (element.isClosed() ? Convert.ToString(element.getTimeSpentInMilliSec()) + " ms" : "OPEN") + (Snapshot.CpuTimeCapture.BLOCK_WAIT.Equals(cpuTimeCapture) || Snapshot.CpuTimeCapture.BLOCK_WAIT_CPU.Equals(cpuTimeCapture) ? " block [" + element.getBlockTime() + "] wait [" + element.getWaitTime() + "]" : "") + (Snapshot.CpuTimeCapture.BLOCK_WAIT_CPU.Equals(cpuTimeCapture) ? " cpu [" + element.getCpuTime() + "]" : ""));
			// Exit calls are optional. A null array skips this step; otherwise each exit call is
			// printed at the element's own indent plus two spaces.
			if (element.getExitCalls() != null)
			{
				for (int i = 0; i < element.getExitCalls().Length; i++)
				{
					traceWriter.println(getIndent(indent) + "  Exit Call: " + element.getExitCalls()[i]);
				}
			}
			// Each child recurses with depth + 1, so the output follows the tree depth-first, and
			// a deep graph recurses just as deeply.
			foreach (CallElement ce in element.getChildrenListForDebug())
			{
				printCallElement(ce, indent + 1, cpuTimeCapture);
			}
		}

		/// <summary>
		/// Builds n tabs by repeated concatenation. An n of zero or less returns the empty string.
		/// </summary>
		internal virtual string getIndent(int n)
		{
			string s = "";
			for (int i = 0; i < n; i++)
			{
				s += "\t";
			}
			return s;
		}
	}
}
