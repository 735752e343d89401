/*
 * Logs diagnostic detail around an intercepted method call. On entry it records a start time and
 * logs the current thread, the call's target, class, method and parameters, any current
 * transaction and a stack summary. On exit it logs the time since that start, plus the call
 * details with any thrown exception and return value. The three should-overrides ask for
 * parameters at begin, an end callback, and the return value at end, which the two tracked
 * callbacks depend on. The static dumpClasses helper is separate: it asks the instrumentation
 * engine for loaded types by name and logs each type's structure.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class DumpStackInterceptor : AFastTrackedMethodInterceptor
    {
        private const string NAME = "com.alvirel.StackDumpInterceptor";

        private const string DESCRIPTION = "data.DumpStack";

        private static ILogger logger = new LazyLogger("com.alvirel.StackDump");

        /// <summary>
        /// Set when the instance is built and overwritten by every onMethodBeginTracked;
        /// onMethodEndTracked subtracts it, so the logged time runs from the most recent begin call
        /// on this instance.
        /// </summary>
        internal long startTime = ClockUtils.getCurrentTime();

        /// <summary>
        /// The id comes from the registry entry reserved for this interceptor rather than being
        /// assigned here.
        /// </summary>
        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getDumpStackInterceptorId();
        }

        public override bool shouldPassParamsToOnMethodBegin()
        {
            return true;
        }

        public override bool shouldCallOnMethodEnd()
        {
            return true;
        }

        public override bool shouldPassReturnValueToOnMethodEnd()
        {
            return true;
        }

        /// <summary>
        /// Returns true as the state value; onMethodEndTracked in this class never reads its state
        /// argument.
        /// </summary>
        public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // Fetched before any logging; the transaction line is written only when the monitor
            // reports a current transaction.
            ICurrentTransactionContext currentTransaction = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
            startTime = ClockUtils.getCurrentTime();
            logger.Info("onMethodBeginTracked :: ########### BEGIN ##############");
            logger.Info($">>> {Thread.CurrentThread} <<<");
            logger.Info($">>> {MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues)} <<<");
            if (currentTransaction != null)
            {
                logger.Info($"%%% {currentTransaction} %%% ");
            }
            // The stack summary is for the thread running the intercepted call and is written on
            // one tab-indented line.
            logger.Info($"\t{com.alvirel.ee.agent.util.thread.ThreadUtil.getStackSummary(Thread.CurrentThread)}");
            logger.Info("onMethodBeginTracked :: ########### END ##############");
            return true;
        }

        public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
        {
            logger.Info("onMethodEndTracked :: ******** BEGIN ***********");
            // Plain difference of two ClockUtils readings in that clock's units: a start of 1000
            // and an end of 1250 log 250.
            logger.Info($"Time Taken = {ClockUtils.getCurrentTime() - startTime}");
            logger.Info($">>> {MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues, thrownException, returnValue)} <<<");
            logger.Info("onMethodEndTracked :: ******** END ***********");
        }

        public override string getName()
        {
            return "com.alvirel.StackDumpInterceptor";
        }

        public override string getDescription()
        {
            return "data.DumpStack";
        }

        /// <summary>
        /// Each name is trimmed and its slashes become dots, so " a/b/C " is looked up as "a.b.C";
        /// one name may match several loaded types, and each is logged separately.
        /// </summary>
        public static void dumpClasses(IBCIEngineService bciEngine, IList<string> classNames)
        {
            foreach (string item in classNames)
            {
                string className = item.Trim().Replace("/", ".");
                ADHashSet<Type> classesByName = bciEngine.getClassesByName(className);
                if (classesByName != null)
                {
                    logger.Info($"Found [{classesByName.Count}] objects for class [{className}]");
                    foreach (Type loadedType in classesByName)
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        // A failure while printing one type is logged, whatever was already
                        // appended is still logged, and the loop goes on to the next type.
                        try
                        {
                            ReflectionUtility.printClassStructure(loadedType, stringBuilder);
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex, $"Error printing class structure for [{className}]");
                        }
                        logger.Info(stringBuilder.ToString());
                    }
                }
                else
                {
                    logger.Info($"Found **NO** class objects for class [{className}]");
                }
            }
        }
    }
}
