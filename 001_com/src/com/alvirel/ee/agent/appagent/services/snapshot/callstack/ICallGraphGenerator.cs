/*
 * Call graph building contract. resolveCall maps a StackTraceElement to a ResolvedCall,
 * isNonFiltered judges one element by its index within the reversed full stack, and reportSnapshot
 * hands off a CallGraph.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    public interface ICallGraphGenerator
    {
        bool isNonFiltered(ResolvedCall resolvedCall, StackTraceElement traceElement, ReverseArray<StackTraceElement> currentCompleteStack, int currentElementIndex, CallStackSample callStackSample);

        ResolvedCall resolveCall(StackTraceElement traceElement);

        void reportSnapshot(CallGraph callGraph);
    }
}
