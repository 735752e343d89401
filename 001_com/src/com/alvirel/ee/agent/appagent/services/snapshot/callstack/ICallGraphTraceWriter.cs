/*
 * Trace output for call graph construction. It prints messages, named values and statuses,
 * callstack samples, whole call graphs with an optional CPU time capture, exceptions, root
 * elements with their index, divergence points with non-divergence depth, and child and exit-call
 * additions. flush and cleanup are separate calls.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    public interface ICallGraphTraceWriter
    {
        void printMessage(string message);

        void printValue(string name, object value);

        void printStatus(string name, bool status);

        void printCallStackSample(string message, CallStackSample stackSample);

        void printCallGraph(CallGraph callGraph, Snapshot.CpuTimeCapture? cpuTimeCapture);

        void printStackTrace(Exception throwable);

        void printRootElement(StackTraceElement element, int index);

        void printDivergencePoint(int divergencePoint, int nonDivergenceDepth);

        void printCallElementChildAdded(CallElement parent, CallElement child);

        void printCallElementExitCallAdded(CallElement callElement, SnapshotExitCall exitCall);

        void flush();

        void cleanup();
    }
}
