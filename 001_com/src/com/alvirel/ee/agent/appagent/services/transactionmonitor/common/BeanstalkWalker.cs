/*
 * Logs the current request thread's stack and the entry-point candidates found in it, throttled by
 * shared static state. walk checks a flag, bumps a counter, asks ClassIdentifier for candidates
 * using the transaction monitor's instrumentation, and logs each candidate that has a call type. A
 * scheduled Reset task clears the flag every minute, and disable cancels that task and sets the
 * flag.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.thread;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

	public class BeanstalkWalker
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.BusinessTransactions");

		public const string TYPE = "Type";
		public const string CLASS_NAME = "Class Name";
		public const string METHOD_NAME = "Method Name";
		public const int MAX_WALKS_PER_MIN = 20;
		public const int RESET_DELAY_MILLIS = 60000;
		private static volatile int currentCounter = 0;
		private static volatile bool noMoreWalks = false;
		/// <summary>
		/// Scheduled when the class initializes, with the first Reset run after 60000 ms and one
		/// every 60000 ms after that.
		/// </summary>
		private static IAgentScheduledFuture future = AgentSchedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(new Reset(), RESET_DELAY_MILLIS, RESET_DELAY_MILLIS, AgentTimeUnit.MILLISECONDS);

	
		public static void walk()
		{
			if (noMoreWalks)
			{
				return;
			}
			incrementCounters();
			Instrumentation instr = TransactionMonitoringService.getTransactionMonitor().getBciEngine().getInstrumentation();
			StackTraceElement[] stack = ThreadUtil.getStackTrace(new CurrentRequestThread());
			ICollection<StackElement> stackElements = ClassIdentifier.getEntryPointCandidates(instr, stack);
			logger.Info("#################################################################");
			logger.Info("Logging request stack for Thread " + ThreadUtil.getName(Thread.CurrentThread) + " >>\n\n" + ThreadUtil.getStackSummaryForWalker(stack) + "\n\n");
			int count = 0;
			foreach (StackElement stackElement in stackElements)
			{
				// Only candidates with a call type are logged, and count rises only for them, so
				// the printed numbering has no gaps.
				if (stackElement.getCallType().HasValue)
				{
					StringBuilder bldr = new StringBuilder();
					bldr.Append(count++).Append(".").Append("\t").Append(EnumHelper.getName<CallType>((int)stackElement.getCallType().Value, stackElement.getCallType())).Append("\t").Append(stackElement.getClassName()).Append("\t").Append("\t").Append(stackElement.getMethodName());
					logger.Info(bldr.ToString());
				}
			}
			logger.Info("\n\nEND request stack for Thread " + ThreadUtil.getName(Thread.CurrentThread));
			logger.Info("#################################################################\n\n");
		}

		
		private static void incrementCounters()
		{
			currentCounter++;
			// The counter is checked after it is increased, so the call that raises it to 21 still
			// walks, and 21 walks run before the flag blocks further walks. The counter is zeroed
			// only here and not by Reset.
			if (currentCounter > MAX_WALKS_PER_MIN)
			{
				noMoreWalks = true;
				currentCounter = 0;
			}
		}

		private sealed class Reset : IAgentRunnable
		{
			public void run()
			{
				noMoreWalks = false;
			}
		}

		public static void disable()
		{
			// If the future is null, nothing is cancelled and the flag is left as it was.
			if (future != null)
			{
				future.cancel(false);
				noMoreWalks = true;
			}
		}
	}

}
