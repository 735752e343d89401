namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	using System;
	using System.Threading;
	using CallGraph = com.alvirel.ee.controller.api.dto.transactionmonitor.CallGraph;
	using ResolvedCall = com.alvirel.ee.controller.api.dto.transactionmonitor.ResolvedCall;
	using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;
	using ThreadUtil = com.alvirel.ee.agent.util.thread.ThreadUtil;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using StackTraceElement = AlviRel.Utils.Wrappers.StackTraceElement;

	/// <summary>
	/// A call graph is a series of call stacks
	/// </summary>
	public class BasicCallGraphGenerator : ICallGraphGenerator
	{
		private readonly CallResolver callResolver;

		private readonly CallGraphFilteringConfig filterConfig;

		/// <summary>
		/// Constructor for {@code BasicCallGraphGenerator} to set the basic default configuration. <br></br>
		/// All classes in java.lang are added to filter config for exclusion.
		/// </summary>
		public BasicCallGraphGenerator()
		{
			// The filter config is built with a null argument and zero, so only the local exclude
			// set below decides which classes are excluded besides agent classes.
			this.filterConfig = new CallGraphFilteringConfig(null, 0);
			// Classes under java.lang are left out of the graph, and the false argument is passed
			// through as given.
			this.filterConfig.resetLocalExcludeConfiguration("java.lang", false);
			callResolver = new CallResolver();
		}

		public virtual bool isNonFiltered(ResolvedCall resolvedCall, StackTraceElement traceElement, ReverseArray<StackTraceElement> currentCompleteStack, int currentElementIndex, CallStackSample callStackSample)
		{
			// A frame is kept only when it is neither an agent class at that stack position nor a
			// class on the exclude list.
			return !(filterConfig.isAgentClass(traceElement.getClassName(), currentCompleteStack, currentElementIndex)) && !(filterConfig.excludeClass(traceElement.getClassName()));
		}

		public virtual ResolvedCall resolveCall(StackTraceElement traceElement)
		{
			return callResolver.resolveCall(traceElement.getClassName(), traceElement.getMethodName(), traceElement.getFileName(), false, false);
		}

		public virtual void reportSnapshot(CallGraph callGraph)
		{
			//no op
		}

		/// <summary>
		/// Generate a call graph of the current thread. When calling this from a custom rule, the exit point name and exit point type can be set in creating the snapshot endpoint. <br></br>
		/// To modify the configuration of the call graph, this class will have to be extended and the protected methods overriden.
		/// </summary>
		public virtual CallGraph getCallGraph(string exitPointName, TransactionExitPointType? exitPointType)
		{
			// The stack is sampled first, so the start time recorded below is taken just after the
			// sample.
			StackTraceElement[] sample = ThreadUtil.getStackTrace(Thread.CurrentThread);
			long @time = ClockUtils.getCurrentTime();
			SnapshotExitCall exitCall = new SnapshotExitCall();
			exitCall.setType(exitPointType);
			exitCall.setExitPointName(exitPointName);
			// The start time is stored as the millisecond count turned into a string, under the
			// property name Start Time.
			exitCall.addProperties(new NameValuePair[] { new NameValuePair("Start Time", Convert.ToString(time)) });
			CallStackSample callStackSample = new CallStackSample(time, sample, exitCall);

			//Parameters: currentNode, previousCpuTime, callStackSample, callGraphWriter, generator
			CallGraphBuilder generator = new CallGraphBuilder(RootNode.ROOT_NODE, new Nullable<Snapshot.CpuTimeCapture>(Snapshot.CpuTimeCapture.NONE), callStackSample, NullCallGraphTraceWriter.NULL_WRITER, this);
			// processFirstSample must run before finishCallGraph, since the graph holds nothing
			// until the sample has been processed.
			generator.processFirstSample();
			return generator.finishCallGraph();
		}
	}

}
