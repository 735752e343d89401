using System;
using System.Linq;
using System.Threading.Tasks;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.constants;

using AlviRel.Agent.Interceptors.NoDependency.Task;

namespace AlviRel.Agent.Interceptors
{
    //Interceptor for the WCF Async Entry Exit point
    //This interceptor starts transactions from the WCF framework asynchronously.
    //The methods targeted are the Begin*, End* and Async* methods.
    internal class WCFAsyncEntryBeginInterceptor : AWCFEntryInterceptor, IInterceptor, ITaskEndInterceptor
    {
        /// <summary>
        /// Name is public const so other code can refer to this interceptor by a fixed string;
        /// changing it changes that lookup key.
        /// </summary>
        public const string Name = "WCF Async Entry Begin";
        private static readonly RootNode RootNode = new RootNode("Asynchronous", "WCF entry", RootNodeType.CUSTOM);

        //Bit in the interceptor state that marks a tracked call
        private const int TrackedStateBit = 2;

        private bool _startedTransaction;

        protected internal override RootNode getRootNodeDefinition() => RootNode;

        public override string getName() => Name;

        public override string getDescription() => "WCF Async Entry Begin Interceptor";

        /// <summary>
        /// The custom root node anchors are set before the transaction starts so that
        /// MethodBeginTracked can use them if it builds the call graph.
        /// </summary>
        public object MethodBegin(MethodExecutionEnv env)
        {
            //Record the class and method in case we have to live with a custom root node
            IBTContext btContext = TransactionMonitoringService.getTransactionMonitor().getBTContext();
            btContext.setRequiresCustomRootNodeInCallGraph(true);
            btContext.setClassNameAnchorForCustomRootNodeInCallGraph(env.DeclaringType);
            btContext.setMethodNameAnchorForCustomRootNodeInCallGraph(env.MethodName);

            //Start the transaction
            var state = MethodBeginTracked(env);

            //If the transaction wasn't tracked make sure that we don't build a custom root node
            if (!InterceptorStateUtils.isBitSetInState(state, TrackedStateBit))
            {
                // Untracked calls must not leave the anchors behind, or a later transaction on the
                // same context could pick up this method as its root.
                TransactionMonitoringService.getTransactionMonitor().getBTContext().setRequiresCustomRootNodeInCallGraph(false);
                TransactionMonitoringService.getTransactionMonitor().getBTContext().setClassNameAnchorForCustomRootNodeInCallGraph(null);
                TransactionMonitoringService.getTransactionMonitor().getBTContext().setMethodNameAnchorForCustomRootNodeInCallGraph(null);
            }

            // Set even when the call was not tracked; MethodEnd still skips registration when
            // state is null.
            _startedTransaction = true;
            return state;
        }

        /// <summary>
        /// The transaction is not ended here; it stays open until the Task completes and
        /// EndTransaction runs.
        /// </summary>
        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (!_startedTransaction || state == null)
                return;

            // We only use the State to end the transaction later - after the Task is completed
            TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
        }

        /// <summary>
        /// Resets the flag so a reused instance does not register task-end handling for a call
        /// whose MethodBegin did not run.
        /// </summary>
        public override void Cleanup()
        {
            _startedTransaction = false;
            base.Cleanup();
        }

        // Called when the instrumented Task has finished
        // Intended for explcitly defined Begin/End async methods with no async/await
        public void EndTransaction(object state, MethodExecutionEnv env, System.IAsyncResult task)
        {
            //End the call
            MethodEndTracked(state, env);
        }
    }
}
